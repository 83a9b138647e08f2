using System.ComponentModel;

namespace DorneZa.SimLauncherX.Common
{
	public enum PaneTypes
	{
		/// <summary>
		/// The member name is spelled Unkown. Renaming it changes the identifier that code and any
		/// stored names depend on.
		/// </summary>
		[Description("Unknown")]
		Unkown = 0,
		[Description("Flights")]
		Flights = 1,
		[Description("Flight plans")]
		FlightPlans = 2,
		[Description("Profiles")]
		Profiles = 3,
		[Description("Map")]
		Map = 4,
		[Description("Position")]
		Position = 5,
		[Description("Aircraft")]
		Aircraft = 6,
		[Description("Fuel")]
		FuelPayload = 7,
		[Description("Systems")]
		Systems = 8,
		[Description("Airports")]
		Airports = 9,
		[Description("Time")]
		Time = 10,
		[Description("Weather")]
		Weather = 11,
		[Description("Properties")]
		Properties = 12,
		/// <summary>
		/// The numeric values may be stored to identify panes, so keep them fixed and add new panes
		/// at the end.
		/// </summary>
		[Description("Pdf")]
		PdfViewer = 13,
		[Description("Image")]
		ImageViewer = 14,
		[Description("Radio stack")]
		RadioStack = 15,
		[Description("Launch")]
		Launch = 16,
		[Description("Scenery.cfg")]
		SceneryCfg = 17,
		[Description("Text editor")]
		TextEditor = 18,
		[Description("FPS")]
		Fps = 19,
		[Description("Instruments")]
		Instruments = 20,
		[Description("G1000")]
		G1000 = 21
	}
}
