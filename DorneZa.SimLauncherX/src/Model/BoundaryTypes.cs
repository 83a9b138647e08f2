/*
 * Lists boundary kinds with gapless codes 0x00 to 0x17, each with a Description attribute that
 * holds its display label.
 */
using System.ComponentModel;

namespace DorneZa.SimLauncherX.Model
{
    public enum BoundaryTypes
    {
        /// <summary>
        /// None is the zero value, so it is what default(BoundaryTypes) and any unset field of this
        /// type hold.
        /// </summary>
        [Description("None")]
        None = 0x00,
        [Description("Center")]
        Center = 0x01,
        [Description("Class A")]
        ClassA = 0x02,
        [Description("Class B")]
        ClassB = 0x03,
        [Description("Class C")]
        ClassC = 0x04,
        [Description("Class D")]
        ClassD = 0x05,
        [Description("Class E")]
        ClassE = 0x06,
        [Description("Class F")]
        ClassF = 0x07,
        [Description("Class G")]
        ClassG = 0x08,
        [Description("Tower")]
        Tower = 0x09,
        [Description("Clearance")]
        Clearance = 0x0A,
        [Description("Ground")]
        Ground = 0x0B,
        [Description("Departure")]
        Departure = 0x0C,
        [Description("Approach")]
        Approach = 0x0D,
        /// <summary>
        /// The label spells out the short member name Moa, so code that shows member names instead
        /// of attribute text shows only the abbreviation.
        /// </summary>
        [Description("Military Operations Area")]
        Moa = 0x0E,
        [Description("Restricted")]
        Restricted = 0x0F,
        [Description("Prohibited")]
        Prohibited = 0x10,
        [Description("Warning")]
        Warning = 0x11,
        [Description("Alert")]
        Alert = 0x12,
        [Description("Danger")]
        Danger = 0x13,
        [Description("National Park")]
        NationalPark = 0x14,
        [Description("Mode C")]
        ModeC = 0x15,
        [Description("Radar")]
        Radar = 0x16,
        /// <summary>
        /// Training at 0x17 is the highest code; a larger number cast to this type has neither a
        /// name nor a description.
        /// </summary>
        [Description("Training")]
        Training = 0x17
    }
}
