// Stands in for the MivoVik SimConnect library: the types its in-tree enums and structs name but do not hold.
using System;

namespace MivoVik.SimConnect
{
    public enum SIMCONNECT_RECV_ID
    {
        NULL,
        EXCEPTION,
        OPEN,
        QUIT,
        EVENT,
        EVENT_OBJECT_ADDREMOVE,
        EVENT_FILENAME,
        EVENT_FRAME,
        SIMOBJECT_DATA_BYTYPE,
        SYSTEM_STATE
    }

    public enum SIMCONNECT_EXCEPTION : uint
    {
        NONE,
        ERROR,
        UNRECOGNIZED_ID,
        NAME_UNRECOGNIZED,
        FILE_NOT_FOUND,
        NOT_OPEN
    }

    public enum SIMCONNECT_TEXT_TYPE
    {
        PRINT_WHITE
    }

    public class SIMCONNECT_RECV_OPEN : SIMCONNECT_RECV
    {
        public string szApplicationName;
        public uint dwApplicationVersionMajor;
        public uint dwApplicationVersionMinor;
        public uint dwApplicationBuildMajor;
        public uint dwApplicationBuildMinor;
        public uint dwSimConnectVersionMajor;
        public uint dwSimConnectVersionMinor;
        public uint dwSimConnectBuildMajor;
        public uint dwSimConnectBuildMinor;
    }
}
