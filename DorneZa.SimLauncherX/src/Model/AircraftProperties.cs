/*
 * Aircraft category and gate preference values. Only the two military preferences carry
 * Description display text.
 */
using System.ComponentModel;

namespace DorneZa.SimLauncherX.Model
{
	public enum AircraftCategories
	{
		Airplane,
		Helicopter
	}

	public enum AircraftGatePreferences
	{
		None = 0,
		Gate = 1,
		Ramp = 2,
		Cargo = 3,
		Dock = 4,
		[Description("Military cargo")]
		Mil_Cargo = 5,
		[Description("Military combat")]
		Mil_Combat = 6
	}
}
