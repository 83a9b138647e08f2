using System.ComponentModel;

namespace DorneZa.SimLauncherX.Common
{
	/// <summary>
	/// Returned as the process exit code. The values 2 and 3 separate logging failures from
	/// state-saving failures.
	/// </summary>
	public enum ApplicationExitCode
	{
		Success = 0,
		Failure = 1,
		CantWriteToApplicationLog = 2,
		CantPersistApplicationState = 3
	}

	/// <summary>
	/// The state in which the content is in.
	/// </summary>
	public enum ContentState
	{
		/// <summary>
		/// The content is small in size.
		/// </summary>
		SmallContent = 1,

		/// <summary>
		/// The content is normal in size.
		/// </summary>
		NormalContent = 0,

		/// <summary>
		/// The content is large in size.
		/// </summary>
		LargeContent = 2
	}

	/// <summary>
	/// Member order gives the implicit values 0 to 5, so inserting a member shifts every one after
	/// it.
	/// </summary>
	public enum DocumentFormats
	{
		OpenXml,
		Html,
		Pdf,
		Rtf,
		Xaml,
		Txt
	}

	/// <summary>
	/// Type of flight plan.
	/// </summary>
	public enum FlightPlanTypes
	{
		/// <summary>
		/// Hex values with no Flags attribute; each plan has exactly one of these types.
		/// </summary>
		Selected = 0x00,
		
		Active = 0x01,
		
		Requested = 0x02
	}

	public enum FpsViewModes
	{
		Scatter,
		Bar,
		Pie,
		Raw
	}

	public enum LaunchEntryTypes
	{
		Program = 0,
		Machine = 1
	}

	public enum MapViewModes
	{
		Terrain = 0,
		Satellite = 1,
		Street = 2,
		Cycle = 3,
		BingAerial = 4,
		BingBirdseye = 5,
		BingRoad = 6,
		ArcGisTopo = 7
	}

	public enum RunAfterLaunchTypes
	{
		[Description("Do not auto start")]
		DoNotRun = 0,
		[Description("Before start of simulator")]
		BeforeSimulatorStart = 1,
		[Description("After start of simulator")]
		AfterSimulatorStart = 2
	}

	/// <summary>
	/// Selects the transport used to reach the simulator.
	/// </summary>
	public enum SimConnectNetworkModi
	{
		[Description("IP version 4")]
		Ipv4 = 0,
		[Description("IP version 6")]
		Ipv6 = 1,
		[Description("Named pipe")]
		NamedPipe = 2
	}

	/// <summary>
	/// Connection status shown as a colour, with implicit values from Green at 0 to Red at 3, and
	/// Gray (4) while no SimConnect service exists.
	/// </summary>
	public enum SimConnectStatuses
	{
		Green,
		Orange,
		Yellow,
		Red,
		Gray
	}

	/// <summary>
	/// The Description text must match the theme names exactly.
	/// </summary>
	public enum ThemeTypes
	{
		[Description("Windows8")]
		Windows8,
		[Description("Expression_Dark")]
		ExpressionDark
	}

	public enum WeightUnits
	{
		Pounds,
		Kilograms
	}
}
