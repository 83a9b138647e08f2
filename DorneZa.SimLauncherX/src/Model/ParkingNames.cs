/*
 * Parking name codes with display labels: None, general and compass-direction parking, then Gate,
 * Dock and gates lettered A to Z.
 */
using System.ComponentModel;

namespace DorneZa.SimLauncherX.Model
{
    public enum ParkingNames
    {
        /// <summary>
        /// None is explicit at 0, and every later member counts up by one from it.
        /// </summary>
        [Description("None")]
        None = 0,
        /// <summary>
        /// Park is 1, the eight compass names PkN to PkNW take 2 to 9, Gate is 10 and Dock is 11.
        /// </summary>
        [Description("Parking")]
        Park,
        [Description("North parking")]
        PkN,
        [Description("North-east parking")]
        PkNE,
        [Description("East parking")]
        PkE,
        [Description("South-east parking")]
        PkSE,
        [Description("South parking")]
        PkS,
        [Description("South-west parking")]
        PkSW,
        [Description("West parking")]
        PkW,
        [Description("North-west parking")]
        PkNW,
        [Description("Gate")]
        Gate,
        /// <summary>
        /// The label reads Docking, not Dock, so text matched against labels must use the attribute
        /// text.
        /// </summary>
        [Description("Docking")]
        Dock,
        /// <summary>
        /// GateA is 12, so a lettered gate's code is 12 plus its letter's zero-based position; for
        /// example, GateC is 14.
        /// </summary>
        [Description("Gate A")]
        GateA,
        [Description("Gate B")]
        GateB,
        [Description("Gate C")]
        GateC,
        [Description("Gate D")]
        GateD,
        [Description("Gate E")]
        GateE,
        [Description("Gate F")]
        GateF,
        [Description("Gate G")]
        GateG,
        [Description("Gate H")]
        GateH,
        [Description("Gate I")]
        GateI,
        [Description("Gate J")]
        GateJ,
        [Description("Gate K")]
        GateK,
        [Description("Gate L")]
        GateL,
        [Description("Gate M")]
        GateM,
        [Description("Gate N")]
        GateN,
        [Description("Gate O")]
        GateO,
        [Description("Gate P")]
        GateP,
        [Description("Gate Q")]
        GateQ,
        [Description("Gate R")]
        GateR,
        [Description("Gate S")]
        GateS,
        [Description("Gate T")]
        GateT,
        [Description("Gate U")]
        GateU,
        [Description("Gate V")]
        GateV,
        [Description("Gate W")]
        GateW,
        [Description("Gate X")]
        GateX,
        [Description("Gate Y")]
        GateY,
        /// <summary>
        /// GateZ at 37 is the highest code; a member inserted before it renumbers every gate after
        /// it.
        /// </summary>
        [Description("Gate Z")]
        GateZ
    }
}
