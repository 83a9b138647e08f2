/*
 * Three enums that give each member its own bit. AircraftLights and AircraftSystems are marked
 * Flags, so their members combine, for example Beacon | Strobe = 0x3. AircraftRadios also uses one
 * bit per member, with Transponder listed first at 0x800.
 */
using System;

namespace DorneZa.SimLauncherX.Model
{
	[Flags]
	public enum AircraftLights
	{
		/// <summary>
		/// None is 0, the empty set, and HasFlag(None) returns true for any value.
		/// </summary>
		None = 0x0,
		Beacon = 0x1,
		Strobe = 0x2,
		Navigation = 0x4,
		Cockpit = 0x8,
		Landing = 0x10,
		Taxi = 0x20,
		Recognition = 0x40,
		Wing = 0x80,
		Logo = 0x100,
		Cabin = 0x200,
		General = 0x400,
		Head = 0x800,
		Brake = 0x1000,
	}

	public enum AircraftRadios
	{
		Transponder = 0x800,
		Audio = 0x1,
		Com1 = 0x2,
		Com1Standby = 0x4,
		Com2 = 0x8,
		Com2Standby = 0x10,
		Nav1 = 0x20,
		Nav1Standby = 0x40,
		Nav2 = 0x80,
		Nav2Standby = 0x100,
		Adf1 = 0x200,
		Adf2 = 0x400,
		Marker = 0x1000,
	}

	[Flags]
	public enum AircraftSystems
	{
		/// <summary>
		/// There is no zero member, so default(AircraftSystems) matches no named member.
		/// </summary>
		Battery = 0x1,
		Avionics = 0x2,
		StructuralDeice = 0x4,
		PropDeice = 0x8,
		PropFeather = 0x10,
		PropAutoFeather = 0x20,
		PropSync = 0x40,
		StandbyVaccuum = 0x80,
		AutoPilot = 0x100,
		FlightDirector = 0x200,
		PitotHeat = 0x400,
		ParkingBrake = 0x800,
		LaunchBar = 0x1000,
		TailHook = 0x2000,
		FoldingWings = 0x4000,
		Afterburner = 0x8000,
		Reverser = 0x10000,
		RetractableGear = 0x20000,
		Flaps = 0x40000,
		AutoThrottle = 0x80000
	}
}
