/*
 * Plain classes with public fields that hold SimConnect facility records, SimObject data and
 * received messages. The facility records form a chain, from airport to waypoint to NDB to VOR,
 * and each subclass adds fields to the ones it inherits. Classes marked DataStruct tag every field
 * with an InternalDataItem index that counts up from 0 in declaration order. Every message class
 * derives from SIMCONNECT_RECV, and several add no fields of their own, so only their type tells
 * those message kinds apart.
 */
using System;

namespace MivoVik.SimConnect
{
	/// <summary>
	/// Airport facility data.
	/// </summary>
	public class SIMCONNECT_DATA_FACILITY_AIRPORT
	{
		public string Icao;
		public double Latitude;
		public double Longitude;
		public double Altitude;
	}

	/// <summary>
	/// Waypoint facility data.
	/// </summary>
	public class SIMCONNECT_DATA_FACILITY_WAYPOINT : SIMCONNECT_DATA_FACILITY_AIRPORT
	{
		public float fMagVar;
	}

	/// <summary>
	/// NDB facility data.
	/// </summary>
	public class SIMCONNECT_DATA_FACILITY_NDB : SIMCONNECT_DATA_FACILITY_WAYPOINT
	{
		public uint fFrequency;
	}

	/// <summary>
	/// VOR facility data.
	/// </summary>
	public class SIMCONNECT_DATA_FACILITY_VOR : SIMCONNECT_DATA_FACILITY_NDB
	{
		/// <summary>
		/// A VOR record also inherits every NDB, waypoint and airport field. Flags combines
		/// SIMCONNECT_VOR_FLAGS bits, so 0x3 means it has both a nav signal and a localizer.
		/// </summary>
		public SIMCONNECT_VOR_FLAGS Flags;
		public float fLocalizer;
		public double GlideLat;
		public double GlideLon;
		public double GlideAlt;
		public float fGlideSlopeAngle;
	}

	/// <summary>
	/// Initial position of a SimObject.
	/// </summary>
	[DataStruct]
	public class SIMCONNECT_DATA_INITPOSITION
	{
		/// <summary>
		/// The indices run 0 to 7 with no gaps, in the same order as the constructor parameters.
		/// </summary>
		[InternalDataItem(0)]
		public double Latitude;
		[InternalDataItem(1)]
		public double Longitude;
		[InternalDataItem(2)]
		public double Altitude;
		[InternalDataItem(3)]
		public double Pitch;
		[InternalDataItem(4)]
		public double Bank;
		[InternalDataItem(5)]
		public double Heading;
		[InternalDataItem(6)]
		public bool OnGround;
		[InternalDataItem(7)]
		public uint Airspeed;

		/// <summary>
		/// The parameterless constructor leaves every field at its default: 0 for numbers and false
		/// for OnGround.
		/// </summary>
		public SIMCONNECT_DATA_INITPOSITION()
		{
		}

		public SIMCONNECT_DATA_INITPOSITION(double Latitude, double Longitude, double Altitude, double Pitch, double Bank, double Heading, bool OnGround, uint Airspeed)
		{
			// Each parameter has the same name as its field, so the this. prefix is needed.
			// Without it, each assignment would write to the parameter and the field would stay at
			// its default.
			this.Latitude = Latitude;
			this.Longitude = Longitude;
			this.Altitude = Altitude;
			this.Pitch = Pitch;
			this.Bank = Bank;
			this.Heading = Heading;
			this.OnGround = OnGround;
			this.Airspeed = Airspeed;
		}
	}

	/// <summary>
	/// State of a marker.
	/// </summary>
	[DataStruct]
	public class SIMCONNECT_DATA_MARKERSTATE
	{
		/// <summary>
		/// Only the string field carries a second attribute argument.
		/// </summary>
		[InternalDataItem(0, 64)]
		public string szMarkerName;
		[InternalDataItem(1)]
		public uint dwMarkerState;

		public SIMCONNECT_DATA_MARKERSTATE()
		{
		}

		/// <summary>
		/// As in the init-position constructor, the parameters shadow the fields, so the this.
		/// prefix picks the field.
		/// </summary>
		public SIMCONNECT_DATA_MARKERSTATE(string szMarkerName, uint dwMarkerState)
		{
			this.szMarkerName = szMarkerName;
			this.dwMarkerState = dwMarkerState;
		}
	}

	/// <summary>
	/// Result of a racer in a race.
	/// </summary>
	public class SIMCONNECT_DATA_RACE_RESULT
	{
		public uint dwNumberOfRacers;
		public Guid MissionGUID;
		public string szPlayerName;
		public string szSessionType;
		public string szAircraft;
		public string szPlayerRole;
		public double fTotalTime;
		public double fPenaltyTime;
		public uint dwIsDisqualified;
	}

	/// <summary>
	/// A waypoint of an AI flight path.
	/// </summary>
	[DataStruct]
	public class SIMCONNECT_DATA_WAYPOINT
	{
		[InternalDataItem(0)]
		public double Latitude;
		[InternalDataItem(1)]
		public double Longitude;
		[InternalDataItem(2)]
		public double Altitude;
		[InternalDataItem(3)]
		public SIMCONNECT_WAYPOINT_FLAGS Flags;
		[InternalDataItem(4)]
		public double ktsSpeed;
		[InternalDataItem(5)]
		public double percentThrottle;

		public SIMCONNECT_DATA_WAYPOINT()
		{
		}

		/// <summary>
		/// Chains to the four-argument constructor for position and flags, then sets both ktsSpeed
		/// and percentThrottle whatever the flags say.
		/// </summary>
		public SIMCONNECT_DATA_WAYPOINT(double Latitude, double Longitude, double Altitude, SIMCONNECT_WAYPOINT_FLAGS Flags, double ktsSpeed, double percentThrottle)
			: this(Latitude, Longitude, Altitude, Flags)
		{
			this.ktsSpeed = ktsSpeed;
			this.percentThrottle = percentThrottle;
		}

		/// <summary>
		/// Uses the value as speed when SPEED_REQUESTED is set, otherwise as throttle when THROTTLE_REQUESTED is set.
		/// </summary>
		public SIMCONNECT_DATA_WAYPOINT(double Latitude, double Longitude, double Altitude, SIMCONNECT_WAYPOINT_FLAGS Flags, double SpeedOrThrottle)
			: this(Latitude, Longitude, Altitude, Flags)
		{
			// SPEED_REQUESTED is tested first. With Flags 0xC (speed and throttle both requested),
			// ktsSpeed gets the value and percentThrottle stays 0. With neither flag set, the
			// value is dropped and both stay 0.
			if ((Flags & SIMCONNECT_WAYPOINT_FLAGS.SPEED_REQUESTED) == SIMCONNECT_WAYPOINT_FLAGS.SPEED_REQUESTED)
				ktsSpeed = SpeedOrThrottle;
			else if ((Flags & SIMCONNECT_WAYPOINT_FLAGS.THROTTLE_REQUESTED) == SIMCONNECT_WAYPOINT_FLAGS.THROTTLE_REQUESTED)
				percentThrottle = SpeedOrThrottle;
		}

		/// <summary>
		/// Every other constructor with position arguments chains here. ktsSpeed and
		/// percentThrottle keep their default of 0.
		/// </summary>
		public SIMCONNECT_DATA_WAYPOINT(double Latitude, double Longitude, double Altitude, SIMCONNECT_WAYPOINT_FLAGS Flags)
		{
			this.Latitude = Latitude;
			this.Longitude = Longitude;
			this.Altitude = Altitude;
			this.Flags = Flags;
		}

		/// <summary>
		/// Uses SIMCONNECT_WAYPOINT_FLAGS.NONE, so no speed or throttle is requested.
		/// </summary>
		public SIMCONNECT_DATA_WAYPOINT(double Latitude, double Longitude, double Altitude)
			: this(Latitude, Longitude, Altitude, SIMCONNECT_WAYPOINT_FLAGS.NONE)
		{
		}
	}

	/// <summary>
	/// Base of all received messages.
	/// </summary>
	public class SIMCONNECT_RECV
	{
		/// <summary>
		/// Every received-message class inherits these two fields, and dwID is typed as
		/// SIMCONNECT_RECV_ID.
		/// </summary>
		public uint dwVersion;
		public SIMCONNECT_RECV_ID dwID;
	}

	public class SIMCONNECT_RECV_ASSIGNED_OBJECT_ID : SIMCONNECT_RECV
	{
		public uint dwRequestID;
		public uint dwObjectID;
	}

	public class SIMCONNECT_RECV_DATA_BASE : SIMCONNECT_RECV
	{
		public uint dwRequestID;
		public uint dwObjectID;
		public uint dwDefineID;
		public SIMCONNECT_DATA_REQUEST_FLAG dwFlags;
		public uint dwentrynumber;
		public uint dwoutof;
		public uint dwDefineCount;
		/// <summary>
		/// dwData is typed object, so code reading it must cast to the type it expects.
		/// </summary>
		public object dwData;
	}

	/// <summary>
	/// This class and the next two add nothing to SIMCONNECT_RECV_DATA_BASE. They differ only by
	/// type.
	/// </summary>
	public class SIMCONNECT_RECV_CLIENT_DATA : SIMCONNECT_RECV_DATA_BASE
	{
	}

	public class SIMCONNECT_RECV_SIMOBJECT_DATA : SIMCONNECT_RECV_DATA_BASE
	{
	}

	public class SIMCONNECT_RECV_SIMOBJECT_DATA_BYTYPE : SIMCONNECT_RECV_DATA_BASE
	{
	}

	public class SIMCONNECT_RECV_CLOUD_STATE : SIMCONNECT_RECV
	{
		public uint dwRequestID;
		public byte[] rgData;
	}

	public class SIMCONNECT_RECV_EVENT : SIMCONNECT_RECV
	{
		/// <summary>
		/// 0xFFFFFFFF is uint.MaxValue, the largest value a uGroupID can hold.
		/// </summary>
		public const uint UNKNOWN_GROUP = 0xFFFFFFFF;
		public uint uGroupID;
		public uint uEventID;
		public uint dwData;
	}

	/// <summary>
	/// Along with its own fields, this class inherits uGroupID, uEventID and dwData from
	/// SIMCONNECT_RECV_EVENT.
	/// </summary>
	public class SIMCONNECT_RECV_CUSTOM_ACTION : SIMCONNECT_RECV_EVENT
	{
		public Guid GuidInstanceId;
		public uint dwWaitForCompletion;
		public string szPayLoad;
	}

	public class SIMCONNECT_RECV_EVENT_FILENAME : SIMCONNECT_RECV_EVENT
	{
		public string szFileName;
		public uint dwFlags;
	}

	public class SIMCONNECT_RECV_EVENT_FRAME : SIMCONNECT_RECV_EVENT
	{
		public float fFrameRate;
		public float fSimSpeed;
	}

	public class SIMCONNECT_RECV_EVENT_MULTIPLAYER_CLIENT_STARTED : SIMCONNECT_RECV_EVENT
	{
	}

	public class SIMCONNECT_RECV_EVENT_MULTIPLAYER_SERVER_STARTED : SIMCONNECT_RECV_EVENT
	{
	}

	public class SIMCONNECT_RECV_EVENT_MULTIPLAYER_SESSION_ENDED : SIMCONNECT_RECV_EVENT
	{
	}

	public class SIMCONNECT_RECV_EVENT_OBJECT_ADDREMOVE : SIMCONNECT_RECV_EVENT
	{
		public SIMCONNECT_SIMOBJECT_TYPE eObjType;
	}

	public class SIMCONNECT_RECV_EVENT_RACE_END : SIMCONNECT_RECV_EVENT
	{
		public uint dwRacerNumber;
		/// <summary>
		/// RacerData is a reference to a SIMCONNECT_DATA_RACE_RESULT and stays null until it is
		/// assigned.
		/// </summary>
		public SIMCONNECT_DATA_RACE_RESULT RacerData;
	}

	public class SIMCONNECT_RECV_EVENT_RACE_LAP : SIMCONNECT_RECV_EVENT
	{
		public uint dwLapIndex;
		public SIMCONNECT_DATA_RACE_RESULT RacerData;
	}

	public class SIMCONNECT_RECV_EVENT_WEATHER_MODE : SIMCONNECT_RECV_EVENT
	{
	}

	public class SIMCONNECT_RECV_EXCEPTION : SIMCONNECT_RECV
	{
		/// <summary>
		/// UNKNOWN_SENDID is 0 and UNKNOWN_INDEX is uint.MaxValue. These constants are there to
		/// compare against dwSendID and dwIndex.
		/// </summary>
		public const uint UNKNOWN_SENDID = 0;
		public const uint UNKNOWN_INDEX = 0xFFFFFFFF;
		public uint dwException;
		public uint dwSendID;
		public uint dwIndex;
	}

	/// <summary>
	/// Shared header for the facility lists. Each subclass below adds an rgData array typed to its
	/// own facility record.
	/// </summary>
	public class SIMCONNECT_RECV_FACILITIES_LIST : SIMCONNECT_RECV
	{
		public uint dwRequestID;
		public uint dwArraySize;
		public uint dwentrynumber;
		public uint dwoutof;
	}

	public class SIMCONNECT_RECV_AIRPORT_LIST : SIMCONNECT_RECV_FACILITIES_LIST
	{
		public SIMCONNECT_DATA_FACILITY_AIRPORT[] rgData;
	}

	public class SIMCONNECT_RECV_NDB_LIST : SIMCONNECT_RECV_FACILITIES_LIST
	{
		public SIMCONNECT_DATA_FACILITY_NDB[] rgData;
	}

	public class SIMCONNECT_RECV_VOR_LIST : SIMCONNECT_RECV_FACILITIES_LIST
	{
		public SIMCONNECT_DATA_FACILITY_VOR[] rgData;
	}

	public class SIMCONNECT_RECV_WAYPOINT_LIST : SIMCONNECT_RECV_FACILITIES_LIST
	{
		public SIMCONNECT_DATA_FACILITY_WAYPOINT[] rgData;
	}

	public class SIMCONNECT_RECV_QUIT : SIMCONNECT_RECV
	{
	}

	public class SIMCONNECT_RECV_RESERVED_KEY : SIMCONNECT_RECV
	{
		public string szChoiceReserved;
		public string szReservedKey;
	}

	/// <summary>
	/// Holds an integer, a float and a string slot side by side, all answering the same
	/// dwRequestID.
	/// </summary>
	public class SIMCONNECT_RECV_SYSTEM_STATE : SIMCONNECT_RECV
	{
		public uint dwRequestID;
		public uint dwInteger;
		public float fFloat;
		public string szString;
	}

	public class SIMCONNECT_RECV_WEATHER_OBSERVATION : SIMCONNECT_RECV
	{
		public uint dwRequestID;
		public string szMetar;
	}
}
