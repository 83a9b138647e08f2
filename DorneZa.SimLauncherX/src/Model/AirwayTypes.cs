/*
 * Airway kinds with implicit values 0 to 3, None being default.
 */
namespace DorneZa.SimLauncherX.Model
{
	public enum AirwayTypes
	{
		None,
		Victor,
		Jet,
		Both
	}
}
