/*
 * Values start at 1, so default(AltitudeTypes) 0 names no member.
 */
namespace DorneZa.SimLauncherX.Model
{
	public enum AltitudeTypes 
	{
		[System.ComponentModel.Description("MSL")]
		Msl = 1, 
		[System.ComponentModel.Description("AGL")]
		Agl = 2,
		[System.ComponentModel.Description("---")]
		Unlimited = 3
	}
}
