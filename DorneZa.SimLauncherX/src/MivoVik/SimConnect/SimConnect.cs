using System;

namespace MivoVik.SimConnect
{
	// Use with SimConnect_RequestDataOnSimObject, SimConnect_RequestDataOnSimObjectType
	/// <summary>
	/// Use with <see cref="SimConnect.RequestDataOnSimObject"/> or <see cref="SimConnect.RequestDataOnSimObjectType"/> to specify the request period of the sim object data.
	/// </summary>
	/// <seealso cref="SimConnect.RequestDataOnSimObject"/>
	/// <seealso cref="SimConnect.RequestDataOnSimObjectType"/>
	public enum SIMCONNECT_PERIOD
	{
		/// <summary>
		/// Never request data, or stop a request.
		/// </summary>
		NEVER = 0,
		/// <summary>
		/// Request data one time singleton request.
		/// </summary>
		ONCE = 1,
		/// <summary>
		/// Request data every visual frame.
		/// <para>Does not work for RequstDataOnSimObjectType.</para>
		/// </summary>
		VISUAL_FRAME = 2,
		/// <summary>
		/// Request data every simulation frame.
		/// <para>Does not work for RequestDataOnSimObjectType</para>
		/// </summary>
		SIM_FRAME = 3,
		/// <summary>
		/// Request data every second.
		/// <para>Does not work for RequestDataOnSimObjectType.</para>
		/// </summary>
		SECOND = 4
	}
	// Use with SimConnect_CreateClientData, SimConnect_RequestClientData, SimConnect_SetClientData, SimConnect_AddToClientDataDefinition
	/// <summary>
	/// Use with <see cref="SimConnect.RequestClientData"/> or <see cref="AddToClientDataDefinition"/> 
	/// to specify the amount of times data is sent from the server to the client, 
	/// or the addition is repeated. 
	/// </summary>
	/// <seealso cref="SimConnect.AddToClientDataDefinition"/>
	/// <seealso cref="SimConnect.RequestClientData"/>
	public enum SIMCONNECT_CLIENT_DATA_PERIOD
	{
		/// <summary>
		/// Never, or stop getting data.
		/// </summary>
		NEVER = 0,
		/// <summary>
		/// Once, or do not repeat addition. 
		/// </summary>
		ONCE = 1,
		/// <summary>
		/// Every visual frame.
		/// </summary>
		VISUAL_FRAME = 2,
		/// <summary>
		/// Only when the data changes. 
		/// </summary>
		/// <remarks>
		/// Note that if the same value is set for a client data area, 
		/// and SimConnect_ClientDataSet is used (even though the client data 
		/// area is the same), SimConnect will detect the data as having been 
		/// changed and send it to clients who use this request period.
		/// </remarks>
		ON_SET = 3,
		/// <summary>
		/// Once every second. 
		/// </summary>
		SECOND = 4
	}
	// Use with SimConnect_AddClientEventToNotificationGroup, SimConnect_MapClientEventToSimEvent, SimConnect_TransmitClientEvent
	/// <summary>
	/// Use with <see cref="SimConnect.AddClientEventToNotificationGroup"/>, 
	/// <see cref="SimConnect.MapClientEventToSimEvent"/>, 
	/// and <see cref="SimConnect.TransmitClientEvent"/> 
	/// to specify the priority of client event notifications.
	/// </summary>
	public enum SIMCONNECT_GROUP_PRIORITY : uint 
	{
		/// <summary>
		/// <para>Highest priority, SimConnect events are sent before Flight Simulator 
		/// processing. </para>
		/// </summary>
		HIGHEST = 1,
		/// <summary>
		/// <para>Highest mask-able priority. </para>
		/// </summary>
		HIGHEST_MASKABLE = 10000000,
		/// <summary>
		/// <para>Standard priority. </para>
		/// </summary>
		STANDARD = 1900000000,
		/// <summary>
		/// <para>Default priority. </para>
		/// </summary>
		DEFAULT = 2000000000,
		/// <summary>
		/// <para>Lowest priority.</para>
		/// </summary>
		LOWEST = 4000000000
	}
	/// <summary>
	/// Use with <see cref="SimConnect.AddClientEventToNotificationGroup"/> to specify the behaviour of simulation event notifications.
	/// </summary>
	[Flags]
	public enum SIMCONNECT_EVENT_FLAG 
	{
		/// <summary>
		/// Default behaviour.
		/// </summary>
		DEFAULT = 0x00000000,
		/// <summary>
		/// The event uses the fast repeat timer.
		/// </summary>
		FAST_REPEAT_TIMER = 0x00000001,
		/// <summary>
		/// The event uses the slow repeat timer.
		/// </summary>
		SLOW_REPEAT_TIMER = 0x00000002,
		/// <summary>
		/// <para>The group ID parameter given with <see cref="SimConnect.AddClientEventToNotificationGroup"/> 
		/// is given a priority based on that number (all client defined events 
		/// in this group having the same priority). If this flag is not set 
		/// then the group ID is taken as a number representing one of the 
		/// <see cref="SIMCONNECT_GROUP_PRIORITY"/> values. </para>
		/// </summary>
		GROUPID_IS_PRIORITY = 0x00000010,
	}
	/// <summary>
	/// Indicates whether a state is on or off.
	/// </summary>
	public enum SIMCONNECT_STATE
	{
		/// <summary>
		/// Turn system state OFF. 
		/// </summary>
		OFF = 0,
		/// <summary>
		/// Turn system state ON. 
		/// </summary>
		ON
	}


	// Object types used with SimConnect_RequestDataForSimObjectType and flight.cfg SimObject entries.
	/// <summary>
	/// Iindicates the SimObject type when requesting data.
	/// </summary>
	/// <seealso cref="SimConnect.RequestDataOnSimObjectType"/>
	public enum SIMCONNECT_SIMOBJECT_TYPE
	{
		/// <summary>
		/// The current user-controlled SimObject.
		/// </summary>
		USER,
		/// <summary>
		/// All SimObjects of this type.
		/// </summary>
		ALL,
		/// <summary>
		/// All fixed-wing aircraft SimObjects.
		/// </summary>
		AIRCRAFT,
		/// <summary>
		/// All rotary-wing aircraft SimObjects.
		/// </summary>
		HELICOPTER,
		/// <summary>
		/// All ship and boat SimObjects.
		/// </summary>
		BOAT,
		/// <summary>
		/// All ground vehicle SimObjects.
		/// </summary>
		GROUND
	}
	/// <summary>
	/// Indicates the type of view by event.
	/// </summary>
	[Flags]
	public enum SIMCONNECT_VIEW_SYSTEM_EVENT_DATA
	{
		/// <summary>
		/// Cockpit 2D view.
		/// </summary>
		COCKPIT_2D = 0x00000001,
		/// <summary>
		/// Cockpit 3D views.
		/// </summary>
		COCKPIT_VIRTUAL = 0x00000002,
		/// <summary>
		/// External orthogonal views.
		/// </summary>
		ORTHOGONAL = 0x00000004,
	}
	// Use with SimConnect_RequestFacilitiesList, SimConnect_RecvFacilitiesList
	/// <summary>
	/// Indicates the type of SimConnect_FacilitiesList.
	/// </summary>
	/// <seealso cref="SimConnect.RequestFacilitiesList"/>
	public enum SIMCONNECT_FACILITY_LIST_TYPE
	{
		/// <summary>
		/// Airport facility list.
		/// </summary>
		AIRPORT,
		/// <summary>
		/// Intersection, VOR, NDB waypoints 
		/// </summary>
		WAYPOINT,
		/// <summary>
		/// NDB facility list.
		/// </summary>
		NDB,
		/// <summary>
		/// VOR, DME, ILS, and MKR facility list.
		/// </summary>
		VOR,
		/// <summary>
		/// Maximum SimConnect facility.
		/// </summary>
		COUNT
	}
	/// <summary>
	/// Indicates the status of reason why a particular mission has ended.
	/// </summary>
	public enum SIMCONNECT_MISSION_END
	{
		/// <summary>
		/// The mission has failed.
		/// </summary>
		FAILED,
		/// <summary>
		/// The mission has crashed.
		/// </summary>
		CRASHED,
		/// <summary>
		/// The mission has completely successfully.
		/// </summary>
		SUCCEEDED
	}
	// System state stuff
	/// <summary>
	/// Indicates the weather mode.
	/// </summary>
	public enum SIMCONNECT_WEATHER_MODE
	{
		/// <summary>
		/// Theme (or prepared condition) based weather.
		/// </summary>
		THEME,
		/// <summary>
		/// Real world weather.
		/// </summary>
		RWW,
		/// <summary>
		/// User defined weather.
		/// </summary>
		CUSTOM,
		/// <summary>
		/// Global weather.
		/// </summary>
		GLOBAL
	}
	/// <summary>
	/// Bit flag reported by the sound system event; MASTER is the only defined value, so any other
	/// set bit has no name here.
	/// </summary>
	[Flags]
	public enum SIMCONNECT_SOUND_SYSTEM_EVENT_DATA
	{
		/// <summary>
		/// Master sound switch.
		/// </summary>
		MASTER = 0x00000001
	}
	// Waypoint flags
	/// <summary>
	/// Indicates special behaviour of waypoints. 
	/// </summary>
	[Flags]
	public enum SIMCONNECT_WAYPOINT_FLAGS
	{
		/// <summary>
		/// This is a normal waypoint.
		/// </summary>
		NONE = 0,
		/// <summary>
		/// For this waypoint the ktsSpeed member of the <see cref="SIMCONNECT_DATA_WAYPOINT"/> strucure is required.
		/// </summary>
		SPEED_REQUESTED = 0x00000004,
		/// <summary>
		/// For this waypoint the <see cref="SIMCONNECT_DATA_WAYPOINT.percentThrottle"/> member of the <see cref="SIMCONNECT_DATA_WAYPOINT"/> strucure is required.
		/// </summary>
		THROTTLE_REQUESTED = 0x00000008,
		/// <summary>
		/// The vertical speed required for this waypoint is to be computed by the autopilot in order to cross it at the specified altitude.
		/// </summary>
		COMPUTE_VERTICAL_SPEED = 0x00000010,
		/// <summary>
		/// The altitude of this waypoint is to be taken as being Above Ground Level (AGL). If this flag is not applied then the altitude is assumed to be Mean Sea Level (MSL).
		/// </summary>
		ALTITUDE_IS_AGL = 0x00000020,
		/// <summary>
		/// This waypoint is on the ground, use this flag for take-off and landing points so that the aircraft's airspeed is not taken into account when computing the desired flight path.
		/// </summary>
		ON_GROUND = 0x00100000,
		/// <summary>
		/// Fly the waypoints in reverse order.
		/// </summary>
		REVERSE = 0x00200000,
		/// <summary>
		/// Wrap back to the first waypoint from the last. Only really works for a complete loop and three or more waypoints.
		/// </summary>
		WRAP_TO_FIRST = 0x00400000
	};
}
