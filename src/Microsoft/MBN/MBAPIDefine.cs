using System;
using System.Linq;
using System.Runtime.InteropServices;
namespace Microsoft.MBN
{
    // Define MBN_ACTIVATION_STATE codes
    //
    // Enum values used as parameter in IMbnProfile->SetConnectPIN method.
    //
    [TypeIdentifier("DCBBBAB6-0001-4BBB-AAEE-338E368AF6FA", "Microsoft.MBN.MBN_ACTIVATION_STATE")]
    [Guid("EFB7C00D-BDCD-11DC-A8A8-001321F1405F")]
    public enum MBN_ACTIVATION_STATE
    {
        /// <summary>
        /// Activation state values; the numbers must match the native enumeration because they
        /// cross the COM boundary unchanged.
        /// </summary>
        MBN_ACTIVATION_STATE_NONE = 0,
        MBN_ACTIVATION_STATE_ACTIVATED = 1,
        MBN_ACTIVATION_STATE_ACTIVATING = 2,
        MBN_ACTIVATION_STATE_DEACTIVATED = 3,
        MBN_ACTIVATION_STATE_DEACTIVATING = 4
    }

    // Define MBN_CONNECTION_MODE codes
    //
    // Lists the different ways to connect to a wireless network.
    //
    [Guid("F601E1EB-BDCD-11DC-A8A8-001321F1405F")]
    [TypeIdentifier("DCBBBAB6-0001-4BBB-AAEE-338E368AF6FA", "Microsoft.MBN.MBN_CONNECTION_MODE")]
    public enum MBN_CONNECTION_MODE
    {
        /// <summary>
        /// Connect through a stored profile (0) or a temporary profile (1); the values must match
        /// the native ones.
        /// </summary>
        MBN_CONNECTION_MODE_PROFILE = 0,
        MBN_CONNECTION_MODE_TMP_PROFILE = 1
    }

    // Define MBN_DEVICE_SERVICE struct
    //
    // Represents the device service ID and data service support from a given device.
    //
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    [Guid("60436154-3466-48A4-82E2-9A461527A8C5")]
    [TypeIdentifier("DCBBBAB6-0001-4BBB-AAEE-338E368AF6FA", "Microsoft.MBN.MBN_DEVICE_SERVICE")]
    public struct MBN_DEVICE_SERVICE
    {
        /// <summary>
        /// BStr marshaling makes the native string arrive as a managed string; with Pack = 4 and
        /// sequential layout, field order and sizes must stay as they are to match the native
        /// struct.
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string DeviceServiceID;
        /// <summary>
        /// These flags are 16-bit values, so they are declared as short to keep the struct the same
        /// size as the native one.
        /// </summary>
        public short dataWriteSupported;
        public short dataReadSupported;
    }

    // Define MBN_DEVICE_SERVICES_INTERFACE_STATE codes
    //
    // Represents devices services interface state.
    //
    [Guid("386077A0-275B-45B6-9B32-C343A6749E86")]
    [TypeIdentifier("DCBBBAB6-0001-4BBB-AAEE-338E368AF6FA", "Microsoft.MBN.MBN_DEVICE_SERVICES_INTERFACE_STATE")]
    public enum MBN_DEVICE_SERVICES_INTERFACE_STATE
    {
        /// <summary>
        /// With no explicit values, arrival is 0 and removal is 1, in declaration order.
        /// </summary>
        MBN_DEVICE_SERVICES_CAPABLE_INTERFACE_ARRIVAL,
        MBN_DEVICE_SERVICES_CAPABLE_INTERFACE_REMOVAL
    }

    // Define MBN_PIN_INFO struct
    //
    // Represents MBN_PIN_INFO struct.
    //
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    [Guid("DCBBBAB6-9006-4BBB-AAEE-338E368AF6FA")]
    [TypeIdentifier("DCBBBAB6-0001-4BBB-AAEE-338E368AF6FA", "Microsoft.MBN.MBN_PIN_INFO")]
    public struct MBN_PIN_INFO
    {
        //
        // PIN state (unlocked or locked).
        //
        public MBN_PIN_STATE pinState;

        //
        // PIN type (or None).
        //
        public MBN_PIN_TYPE pinType;

        //
        // Number of PIN attempts remaining (if locked).
        //
        public UInt32 attemptsRemaining;
    }

    // IMbnConnectionEvents interface
    //
    // Provides access to connection events within the win32 API MBN.dll.
    //
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("DCBBBAB6-200E-4BBB-AAEE-338E368AF6FA"), 
        TypeIdentifier]
    public interface IMbnConnectionEvents
    {
        //
        // Triggered when an activate or deactivate call succeeds or fails.
        //
        void OnConnectComplete([In, MarshalAs(UnmanagedType.Interface)] IMbnConnection newConnection, [In] UInt32 requestID, [In, MarshalAs(UnmanagedType.Error)] int status);

        //
        // Triggered when an basic connect set command attempt to deactivate the connection succeeds or fails.
        //
        void OnDisconnectComplete([In, MarshalAs(UnmanagedType.Interface)] IMbnConnection newConnection, [In] UInt32 requestID, [In, MarshalAs(UnmanagedType.Error)] int status);

        //
        // Triggered when the connection state changes.
        //
        void OnConnectStateChange([In, MarshalAs(UnmanagedType.Interface)] IMbnConnection newConnection);

        //
        // Triggered when the voice call state changes.
        //
        void OnVoiceCallStateChange([In, MarshalAs(UnmanagedType.Interface)] IMbnConnection newConnection);
    }

    // IMbnDeviceService interface
    //
    // Provides device service.
    //
    [ComImport, Guid("B3BB9A71-DC70-4BE9-A4DA-7886AE8B191B"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), 
        TypeIdentifier]
    public interface IMbnDeviceService
    {
        //
        // Gets device service ID.
        //
        string DeviceServiceID { [return: MarshalAs(UnmanagedType.BStr)] get; }

        //
        // Gets is_command_session_open.
        //
        int IsCommandSessionOpen { get; }

        //
        // Opens device service command session.
        //
        void OpenCommandSession([Out] out UInt32 requestID);

        //
        // Closes device service command session.
        //
        void CloseCommandSession([Out] out UInt32 requestID);

        //
        // Sets device service command.
        //
        void SetCommand([In] UInt32 commandID, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UI1)] byte[] deviceServiceData, [Out] out UInt32 requestID);
    }

    // IMbnDeviceServicesEvents interface
    //
    // Provides device services events.
    //
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("0A900C19-6824-4E97-B76E-CF239D0CA642"),
        TypeIdentifier]
    public interface IMbnDeviceServicesEvents
    {
        //
        // Triggered when a query supported commands request succeeds or fails.
        //
        void OnQuerySupportedCommandsComplete([In, MarshalAs(UnmanagedType.Interface)] IMbnDeviceService deviceService, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UI4)] UInt32[] commandIDList, [In, MarshalAs(UnmanagedType.Error)] int status, [In] UInt32 requestID);

        //
        // Triggered when a open command session request succeeds or fails.
        //
        void OnOpenCommandSessionComplete([In, MarshalAs(UnmanagedType.Interface)] IMbnDeviceService deviceService, [In, MarshalAs(UnmanagedType.Error)] int status, [In] UInt32 requestID);

        //
        // Triggered when a close command session request succeeds or fails.
        //
        void OnCloseCommandSessionComplete([In, MarshalAs(UnmanagedType.Interface)] IMbnDeviceService deviceService, [In, MarshalAs(UnmanagedType.Error)] int status, [In] UInt32 requestID);

        //
        // Triggered when a set command request succeeds or fails.
        //
        void OnSetCommandComplete([In, MarshalAs(UnmanagedType.Interface)] IMbnDeviceService deviceService, [In] UInt32 responseID, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UI1)] byte[] deviceServiceData, [In, MarshalAs(UnmanagedType.Error)] int status, [In] UInt32 requestID);

        //
        // Triggered when a query command request succeeds or fails.
        //
        void OnQueryCommandComplete([In, MarshalAs(UnmanagedType.Interface)] IMbnDeviceService deviceService, [In] UInt32 responseID, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UI1)] byte[] deviceServiceData, [In, MarshalAs(UnmanagedType.Error)] int status, [In] UInt32 requestID);

        //
        // Triggered when a event notification complete request succeeds or fails.
        //
        void OnEventNotification([In, MarshalAs(UnmanagedType.Interface)] IMbnDeviceService deviceService, [In] UInt32 eventID, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UI1)] byte[] deviceServiceData);

        //
        // Triggered when a open data session request succeeds or fails.
        //
        void OnOpenDataSessionComplete([In, MarshalAs(UnmanagedType.Interface)] IMbnDeviceService deviceService, [In, MarshalAs(UnmanagedType.Error)] int status, [In] UInt32 requestID);

        //
        // Triggered when a close data session request succeeds or fails.
        //
        void OnCloseDataSessionComplete([In, MarshalAs(UnmanagedType.Interface)] IMbnDeviceService deviceService, [In, MarshalAs(UnmanagedType.Error)] int status, [In] UInt32 requestID);

        //
        // Triggered when a write data request succeeds or fails.
        //
        void OnWriteDataComplete([In, MarshalAs(UnmanagedType.Interface)] IMbnDeviceService deviceService, [In, MarshalAs(UnmanagedType.Error)] int status, [In] UInt32 requestID);

        //
        // Triggered when a read data complete request succeeds or fails.
        //
        void OnReadData([In, MarshalAs(UnmanagedType.Interface)] IMbnDeviceService deviceService, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UI1)] byte[] deviceServiceData);

        //
        // Triggered when the device services interface state changes.
        //
        void OnInterfaceStateChange([In, MarshalAs(UnmanagedType.BStr)] string InterfaceID, [In] MBN_DEVICE_SERVICES_INTERFACE_STATE stateChange);
    }

    // IMbnInterface interface
    //
    // Provides access to the individual wireless interfaces on the machine.
    //
    [ComImport, TypeIdentifier, 
        Guid("DCBBBAB6-2001-4BBB-AAEE-338E368AF6FA"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IMbnInterface
    {
        //
        // Gets a String that uniquely identifies the interface.
        //
        string InterfaceID { [return: MarshalAs(UnmanagedType.BStr)] get; }

        /// <summary>
        /// A COM interop interface's members map to vtable slots in the order they are declared, so
        /// reordering members in these interfaces breaks calls.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        //
        // Gets the connection of the interface.
        //
        IMbnConnection GetConnection();
    }

    // IMbnInterfaceManager interface
    //
    // Enumerates interfaces.
    //
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("DCBBBAB6-201B-4BBB-AAEE-338E368AF6FA"), 
        TypeIdentifier]
    public interface IMbnInterfaceManager
    {
        /// <summary>
        /// The interface list comes back as a SAFEARRAY of IUnknown pointers, each cast to
        /// IMbnInterface; it may be empty.
        /// </summary>
        [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UNKNOWN)]
        //
        // Get the list of mobile broadband interfaces on the system.
        //
        IMbnInterface[] GetInterfaces();
    }

    // IMbnInterfaceManagerEvents interface
    //
    // Control events relating to wireless interfaces
    //
    [ComImport, Guid("DCBBBAB6-201C-4BBB-AAEE-338E368AF6FA"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), 
        TypeIdentifier]
    public interface IMbnInterfaceManagerEvents
    {
        //
        // Triggered when a new wireless interface arrives on the machine.
        //
        void OnInterfaceArrival([In, MarshalAs(UnmanagedType.Interface)] IMbnInterface newInterface);

        //
        // Triggered when a wireless interface is removed from the machine.
        //
        void OnInterfaceRemoval([In, MarshalAs(UnmanagedType.Interface)] IMbnInterface oldInterface);
    }

    // IMbnPinEvents interface
    //
    // Provides access to pin events within the win32 API MBN.dll.
    //
    [ComImport, Guid("DCBBBAB6-2008-4BBB-AAEE-338E368AF6FA"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), 
        TypeIdentifier]
    public interface IMbnPinEvents
    {
        //
        // Triggered when an attempt to enable PIN protection for a given PIN type.
        //
        void OnEnableComplete([In, MarshalAs(UnmanagedType.Interface)] IMbnPin pin, [In] ref MBN_PIN_INFO pinInfo, [In] UInt32 requestID, [In, MarshalAs(UnmanagedType.Error)] int status);

        //
        // Triggered when an attempt to disable PIN protection for a given PIN type.
        //
        void OnDisableComplete([In, MarshalAs(UnmanagedType.Interface)] IMbnPin pin, [In] ref MBN_PIN_INFO pinInfo, [In] UInt32 requestID, [In, MarshalAs(UnmanagedType.Error)] int status);

        //
        // Triggered when an attempt to enter a pin.
        //
        void OnEnterComplete([In, MarshalAs(UnmanagedType.Interface)] IMbnPin pin, [In] ref MBN_PIN_INFO pinInfo, [In] UInt32 requestID, [In, MarshalAs(UnmanagedType.Error)] int status);

        //
        // Triggered when an attempt to change the PIN succeeds or fails.
        //
        void OnChangeComplete([In, MarshalAs(UnmanagedType.Interface)] IMbnPin pin, [In] ref MBN_PIN_INFO pinInfo, [In] UInt32 requestID, [In, MarshalAs(UnmanagedType.Error)] int status);

        //
        // Triggered when an attempt to unblock the PIN succeeds or fails.
        //
        void OnUnblockComplete([In, MarshalAs(UnmanagedType.Interface)] IMbnPin pin, [In] ref MBN_PIN_INFO pinInfo, [In] UInt32 requestID, [In, MarshalAs(UnmanagedType.Error)] int status);
    }

    // IMbnPinManagerEvents interface
    //
    // Provides access to pin attempt events within the win32 API MBN.dll.
    //
    [ComImport, Guid("DCBBBAB6-2006-4BBB-AAEE-338E368AF6FA"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), 
        TypeIdentifier]
    public interface IMbnPinManagerEvents
    {
        //
        // Triggered when the list of supported pin types becomes available. This occurs when the GetPinList function returns without error.
        //
        void OnPinListAvailable([In, MarshalAs(UnmanagedType.Interface)] IMbnPinManager pinManager);

        //
        // Triggered when an attempt to get the enabled state of a PIN succeeds or fails.
        //
        void OnGetPinStateComplete([In, MarshalAs(UnmanagedType.Interface)] IMbnPinManager pinManager, [In] MBN_PIN_INFO pinInfo, [In] UInt32 requestID, [In, MarshalAs(UnmanagedType.Error)] int status);
    }

    // IConnectionPoint interface
    //
    // Provides access to a in process server that gets events from connection point.
    //
    [ComImport,
    Guid("B196B286-BAB4-101A-B69C-00AA00341D07"),
    InterfaceType(ComInterfaceType.InterfaceIsIUnknown), TypeIdentifier()]
    public interface IConnectionPoint
    {
        /// <summary>
        /// Registers an event sink; the cookie returned must be passed to Unadvise to stop the
        /// events.
        /// </summary>
        void Advise([In, MarshalAs(UnmanagedType.IUnknown)] object pUnkSink,out UInt32 pdwCookie);
        /// <summary>
        /// Takes the cookie from Advise to remove that sink.
        /// </summary>
        void Unadvise([In] UInt32 dwCookie);
    };

    // Define MBN_PIN_STATE codes
    //
    // Whether a PIN must be entered or unblocked, or neither.
    //
    [TypeIdentifier("DCBBBAB6-0001-4BBB-AAEE-338E368AF6FA", "Microsoft.MBN.MBN_PIN_STATE")]
    public enum MBN_PIN_STATE
    {
        MBN_PIN_STATE_NONE = 0,
        MBN_PIN_STATE_ENTER = 1,
        MBN_PIN_STATE_UNBLOCK = 2
    }

    // Define MBN_PIN_TYPE codes
    //
    // The kind of PIN, or none.
    //
    [TypeIdentifier("DCBBBAB6-0001-4BBB-AAEE-338E368AF6FA", "Microsoft.MBN.MBN_PIN_TYPE")]
    public enum MBN_PIN_TYPE
    {
        MBN_PIN_TYPE_NONE = 0,
        MBN_PIN_TYPE_CUSTOM = 1,
        MBN_PIN_TYPE_PIN1 = 2,
        MBN_PIN_TYPE_PIN2 = 3,
        MBN_PIN_TYPE_DEVICE_SIM_PIN = 4,
        MBN_PIN_TYPE_DEVICE_FIRST_SIM_PIN = 5,
        MBN_PIN_TYPE_NETWORK_PIN = 6,
        MBN_PIN_TYPE_NETWORK_SUBSET_PIN = 7,
        MBN_PIN_TYPE_SVC_PROVIDER_PIN = 8,
        MBN_PIN_TYPE_CORPORATE_PIN = 9,
        MBN_PIN_TYPE_SUBSIDY_LOCK = 10
    }

    // IMbnConnection interface
    //
    // A connection of a wireless interface; used here only as a type.
    //
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("DCBBBAB6-200D-4BBB-AAEE-338E368AF6FA"),
        TypeIdentifier]
    public interface IMbnConnection
    {
    }

    // IMbnConnectionManager interface
    //
    // Enumerates connections; used here only as a type.
    //
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("DCBBBAB6-201D-4BBB-AAEE-338E368AF6FA"),
        TypeIdentifier]
    public interface IMbnConnectionManager
    {
    }

    // IMbnPin interface
    //
    // One PIN of a device; used here only as a type.
    //
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("DCBBBAB6-2007-4BBB-AAEE-338E368AF6FA"),
        TypeIdentifier]
    public interface IMbnPin
    {
    }

    // IMbnPinManager interface
    //
    // Manages the PINs of a device; used here only as a type.
    //
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("DCBBBAB6-2005-4BBB-AAEE-338E368AF6FA"),
        TypeIdentifier]
    public interface IMbnPinManager
    {
    }

    // IMbnDeviceServicesManager interface
    //
    // Hands out the device services context of an interface.
    //
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("20A26258-6811-4478-AC1D-13324E45E41C"),
        TypeIdentifier]
    public interface IMbnDeviceServicesManager
    {
        //
        // Gets the device services context of the interface with the given ID.
        //
        [return: MarshalAs(UnmanagedType.Interface)]
        IMbnDeviceServicesContext GetDeviceServicesContext([In, MarshalAs(UnmanagedType.BStr)] string networkInterfaceID);
    }

    // IMbnDeviceServicesContext interface
    //
    // Lists and hands out the device services of one interface.
    //
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("FC5AC347-1592-4068-80BB-6A57580150D8"),
        TypeIdentifier]
    public interface IMbnDeviceServicesContext
    {
        //
        // Gets the device services that the device supports.
        //
        [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_RECORD)]
        MBN_DEVICE_SERVICE[] EnumerateDeviceServices();

        //
        // Gets the device service with the given ID.
        //
        [return: MarshalAs(UnmanagedType.Interface)]
        IMbnDeviceService GetDeviceService([In, MarshalAs(UnmanagedType.BStr)] string deviceServiceID);
    }

    // IConnectionPointContainer interface
    //
    // Finds the connection point through which an object sends the events of one interface.
    //
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("B196B284-BAB4-101A-B69C-00AA00341D07"),
        TypeIdentifier]
    public interface IConnectionPointContainer
    {
        //
        // Gets the connection point for the events interface riid.
        //
        void FindConnectionPoint([In] ref Guid riid, [Out, MarshalAs(UnmanagedType.Interface)] out IConnectionPoint ppCP);
    }
}
