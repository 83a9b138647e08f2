/*
 * Names section kinds by fixed hex codes; the codes are sparse, so casting an unlisted number
 * yields an unnamed value.
 */
namespace DorneZa.SimLauncherX.Model
{
    public enum BglSectionTypes { 
        Airport = 0x03,
        VorIls = 0x13,
        Ndb = 0x17,
        Marker = 0x18,
        Boundary = 0x20,
        Waypoint = 0x22,
        GeoPol = 0x23,
        Scenery = 0x25,
        NameList = 0x27,
        Mdl = 0x2B,
        AirportAux = 0x2C,
        ExclusionRectangle = 0x2E
    }
}
