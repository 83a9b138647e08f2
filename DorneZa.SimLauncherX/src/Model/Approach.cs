/*
 * Two approach enums, each member carrying Description display text.
 */
using System.ComponentModel;

namespace DorneZa.SimLauncherX.Model
{
	public enum ApproachFixTypes
	{
		/// <summary>
		/// The values skip 1, 7 and 8. TerminalNdb shares the text "NDB" with Ndb, and
		/// TerminalWaypoint shares "Waypoint", so the text alone cannot tell them apart.
		/// </summary>
		[Description("")]
		None = 0,
		[Description("VOR")]
		Vor = 2,
		[Description("NDB")]
		Ndb = 3,
		[Description("NDB")]
		TerminalNdb = 4,
		[Description("Waypoint")]
		Waypoint = 5,
		[Description("Waypoint")]
		TerminalWaypoint = 6,
		[Description("Runway")]
		Runway = 9
	}

	/// <summary>
	/// Implicit values run from 0 (None) to 11 (LocalizerBackCourse).
	/// </summary>
	public enum ApproachTypes
	{
		[Description("None")]
		None,
		[Description("GPS")]
		Gps,
		[Description("VOR")]
		Vor,
		[Description("NDB")]
		Ndb,
		[Description("ILS")]
		Ils,
		[Description("Localizer")]
		Localizer,
		[Description("SDF")]
		Sdf,
		[Description("LDA")]
		Lda,
		[Description("VOR-DME")]
		VorDme,
		[Description("NDB-DME")]
		NdbDme,
		[Description("RNAV")]
		Rnav,
		[Description("Back-course")]
		LocalizerBackCourse
	}
}
