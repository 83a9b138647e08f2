namespace DorneZa.SimLauncherX.Model
{
	/// <summary>
	/// An abbreviation describing the leg type.
	/// </summary>
	/// <remarks>
	/// See http://www.faa.gov/air_traffic/flight_info/aeronav/procedures/media/pns_leg_definitions.xls
	/// and http://www.cantransport.org/index.php?option=com_content&view=article&id=124:arinc-424-path-and-termination-overview&catid=36:aeronav.
	/// </remarks>
	public enum ApproachLegTypes
	{
		/// <summary>
		/// The values 1 to 23 follow the two-letter code order. Do not renumber them.
		/// </summary>
		None = 0,
		/// <summary>
		/// Arc to a fix along a DME arc.
		/// </summary>
		Af = 1,
		/// <summary>
		/// Course to a specified altitude.
		/// </summary>
		Ca = 2,
		/// <summary>
		/// Course to a specified DME distance from a navigation aid.
		/// </summary>
		Cd = 3,
		/// <summary>
		/// Leg that ends at a waypoint that is based on a course TO the fix.
		/// </summary>
		Cf = 4,
		/// <summary>
		/// Course to an intercept with the next leg.
		/// </summary>
		Ci = 5,
		/// <summary>
		/// Course that ends at the point created by the intersection of the course and a radial from a navigation aid.
		/// </summary>
		Cr = 6,
		/// <summary>
		/// Direct to a fix.
		/// </summary>
		Df = 7,
		/// <summary>
		/// Leg that starts at a waypoint and ends at specified altitude.
		/// </summary>
		Fa = 8,
		/// <summary>
		/// Leg that starts at a waypoint and ends after a specified distance.
		/// </summary>
		Fc = 9,
		/// <summary>
		/// Leg that starts at a waypoint and ends at a specified DME distance.
		/// </summary>
		Fd = 10,
		/// <summary>
		/// Leg that starts at a waypoint and ends at manual termination.
		/// </summary>
		Fm = 11,
		/// <summary>
		/// Holding pattern that ends at a specified altitude.
		/// </summary>
		Ha = 12,
		/// <summary>
		/// Holding pattern that ends at the fix after one circuit.
		/// </summary>
		Hf = 13,
		/// <summary>
		/// Leg from hold-fix having specified racetrack course to manual termination.
		/// </summary>
		Hm = 14,
		/// <summary>
		/// Leg from unspecified point to waypoint.
		/// </summary>
		If = 15,
		/// <summary>
		/// Procedure Turn.
		/// </summary>
		Pi = 16,
		/// <summary>
		/// Leg that connects tangentally two other legs.
		/// </summary>
		Rf = 17,
		/// <summary>
		/// Leg that ends at a fix.
		/// </summary>
		Tf = 18,
		/// <summary>
		/// Leg that ends until specified altitude.
		/// </summary>
		Va = 19,
		/// <summary>
		/// Leg that ends at a specified DME distance from a navigation aid.
		/// </summary>
		Vd = 20,
		/// <summary>
		/// Heading to an intercept with the next leg.
		/// </summary>
		Vi = 21,
		/// <summary>
		/// Heading to manual termination.
		/// </summary>
		Vm = 22,
		/// <summary>
		/// Leg that ends at the point created by the intersection of the course and a specified radial from a VOR/DME.
		/// </summary>
		Vr = 23
	}

	/// <summary>
	/// None (0) means no turn direction is given.
	/// </summary>
	public enum ApproachTurnDirectionTypes
	{
		None = 0,
		Left = 1,
		Right = 2
	}

	/// <summary>
	/// Only the first member has an explicit value, so the rest run 2, 3 and 4. The last uses both
	/// altitude values.
	/// </summary>
	public enum AltitudeDescriptorTypes
	{
		None = 0,
		AtAltitude1 = 1,
		AtOrAboveAltitude1,
		AtOrBelowAltitude1,
		AtOrAboveAltitude1AtOrBelowAltitude2
	}
}
