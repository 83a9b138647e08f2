using System;

namespace MivoVik.SimConnect
{
	/// <summary>
	/// Describes the format of a client data SET request.
	/// </summary>
	[Flags]
	public enum SIMCONNECT_CLIENT_DATA_SET_FLAG
	{
		/// <summary>
		/// Default behaviour.
		/// </summary>
		DEFAULT		= 0x00000000,
		/// <summary>
		/// Uses tagged format.
		/// </summary>
		TAGGED		= 0x00000001,
	}

	/// <summary>
	/// Describes the client data to be requested.
	/// </summary>
	[Flags]
	public enum SIMCONNECT_CLIENT_DATA_REQUEST_FLAG
	{
		/// <summary>
		/// Default behaviour.
		/// </summary>
		DEFAULT		= 0x00000000,
		/// <summary>
		/// Only send data when it changes.
		/// </summary>
		CHANGED		= 0x00000001,
		/// <summary>
		/// Uses tagged format.
		/// </summary>
		TAGGED		= 0x00000002,
	}

	/// <summary>
	/// Indicates access to client data.
	/// </summary>
	[Flags]
	public enum SIMCONNECT_CREATE_CLIENT_DATA_FLAG
	{
		/// <summary>
		/// Default behaviour.
		/// </summary>
		DEFAULT = 0x00000000,
		/// <summary>
		/// Read only access.
		/// </summary>
		READ_ONLY = 0x00000001
	}

	/// <summary>
	/// Describes the user defined facility data to be requested.
	/// </summary>
	[Flags]
	public enum SIMCONNECT_DATA_REQUEST_FLAG
	{
		/// <summary>
		/// Default behaviour.
		/// </summary>
		DEFAULT		= 0x00000000,

		/// <summary>
		/// Only send data when it changes.
		/// <para>
		/// Note that if the same value is set for a simobject variable, 
		/// and <see cref="SimConnect.SetDataOnSimObject"/> is used (even though the object is the same), 
		/// SimConnect will detect the data as having been changed and will send it to the requesting client.
		/// </para>
		/// </summary>
		CHANGED		= 0x00000001,

		/// <summary>
		/// Uses tagged format.
		/// </summary>
		TAGGED		= 0x00000002,
	}

	/// <summary>
	/// Describes the format of the data passed to <see cref="SimConnect.SetDataOnSimObject"/>.
	/// </summary>
	[Flags]
	public enum SIMCONNECT_DATA_SET_FLAG
	{
		/// <summary>
		/// Default behaviour.
		/// </summary>
		DEFAULT		= 0x00000000,
		/// <summary>
		/// Uses tagged format.
		/// </summary>
		TAGGED		= 0x00000001,
	}

	/// <summary>
	/// Describes the capabilities of a VOR facility.
	/// </summary>
	[Flags]
	public enum SIMCONNECT_VOR_FLAGS
	{
		/// <summary>
		/// Indicates whether the entry has a nav signal.
		/// </summary>
		SIMCONNECT_RECV_ID_VOR_LIST_HAS_NAV_SIGNAL	= 0x00000001,
		/// <summary>
		/// Indicates whether the entry has a localizer.
		/// </summary>
		SIMCONNECT_RECV_ID_VOR_LIST_HAS_LOCALIZER	= 0x00000002,
		/// <summary>
		/// Indicates whether the entry has a glide slope.
		/// </summary>
		SIMCONNECT_RECV_ID_VOR_LIST_HAS_GLIDE_SLOPE	= 0x00000004,
		/// <summary>
		/// Indicates whether the entry has DME.
		/// </summary>
		SIMCONNECT_RECV_ID_VOR_LIST_HAS_DME			= 0x00000008,
	}
}
