/*
 * Radio station kinds with display labels, from None at 0 through RemoteClearanceDelivery at 15 in
 * declaration order.
 */
using System.ComponentModel;

namespace DorneZa.SimLauncherX.Model
{
    public enum RadioStationTypes
    {
        /// <summary>
        /// Only None is explicit; inserting a member shifts every later code, which matters
        /// wherever codes are stored or compared as raw numbers.
        /// </summary>
        [Description("None")]
        None = 0,
        [Description("ATIS")]
        Atis,
        [Description("Multicom")]
        Multicom,
        [Description("Unicom")]
        Unicom,
        [Description("CTAF")]
        Ctaf,
        [Description("Ground")]
        Ground,
        [Description("Tower")]
        Tower,
        [Description("Clearance")]
        Clearance,
        [Description("Approach")]
        Approach,
        [Description("Departure")]
        Departure,
        /// <summary>
        /// Centre uses the British spelling, unlike Center in BoundaryTypes.
        /// </summary>
        [Description("Centre")]
        Centre,
        [Description("FSS")]
        Fss,
        [Description("AWOS")]
        Awos,
        [Description("ASOS")]
        Asos,
        [Description("Clearance Pre-taxi")]
        ClearancePreTaxi,
        [Description("Remote Clearance Delivery")]
        RemoteClearanceDelivery
    }
}
