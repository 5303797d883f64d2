using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Threading;

using CUFConsoleForWin8MBIMInInterop;
using Microsoft.MBN;

namespace MobileBroadbandComApi
{
    /// <summary>
    /// Wraps the Windows mobile broadband COM managers and sends commands to one device service on
    /// the first broadband interface.
    /// </summary>
    class MBApiImplementation : IMbnDeviceServicesEvents
    {
        private static MBApiImplementation instance;

        /// <summary>
        /// The CUF version that the modem last reported; Program prints it once getVersion is set.
        /// </summary>
        public static string version_info;

        /// <summary>
        /// Set by OnSetCommandComplete when the modem answers the command last sent.
        /// </summary>
        private volatile bool replyReceived;

        private IMbnDeviceServicesManager m_MbnDeviceServicesManager;
        private IMbnDeviceServicesContext m_MbnDeviceServicesContext;

        private IMbnInterface m_MbnInterface;

        private IMbnConnection m_MbnConnection;
        private IMbnInterfaceManager m_MbnInterfaceManager;
        private IMbnConnectionManager m_MbnConnectionManager;

        /// <summary>
        /// Text report built by EnumerateMBIMCom; it is emptied when any exception is caught, so an
        /// empty string means failure.
        /// </summary>
        public string deviceServicesOutputStr;
        

        private MBApiImplementation()
        {
            Init();
        }

        /// <summary>
        /// Returns the one instance, creating it on the first call.
        /// </summary>
        public static MBApiImplementation GetInstance()
        {
            if (instance == null)
            {
                instance = new MBApiImplementation();
            }
            return instance;
        }

        /// <summary>
        /// Creates the managers, registers this object for device-service events and asks the modem
        /// for its CUF version.
        /// </summary>
        public void InitializeManagers()
        {
            Init();

            IConnectionPoint connectionPoint;
            uint cookie;
            Guid eventsId = typeof(IMbnDeviceServicesEvents).GUID;
            ((IConnectionPointContainer)m_MbnDeviceServicesManager).FindConnectionPoint(ref eventsId, out connectionPoint);
            connectionPoint.Advise(this, out cookie);

            EnumerateMBIMCom((int)tortavia_ex_cid_command.get_cuf_version);
        }

        /// <summary>
        /// Returns the first interface the manager reports, or null when the system has none.
        /// </summary>
        private IMbnInterface GetFirstInterface()
        {
            foreach (IMbnInterface iMbnInterface in m_MbnInterfaceManager.GetInterfaces())
            {
                return iMbnInterface;
            }
            return null;
        }



        /// <summary>
        /// Finds the device service with the fixed ID, opens a command session on it, sends the
        /// payload of the given operation and waits for the modem's reply.
        /// </summary>
        public void EnumerateMBIMCom(int operation)
        {
            try
            {
                deviceServicesOutputStr = "";
                IReadOnlyList<MBN_DEVICE_SERVICE> deviceServices = m_MbnDeviceServicesContext.EnumerateDeviceServices();

                IMbnDeviceService deviceService;

                uint requestId = 0;
                // The payload is 1000 bytes with only the first byte set: the operation, such as 1
                // to switch to download or 2 to get the version.
                byte[] payload = new byte[1000]; payload[0] = (byte)operation;


                // If the count is zero, then there are no devices to list
                if (deviceServices.Count == 0)
                {
                    deviceServicesOutputStr = "No device";

                    return;
                }

                // just to check we're getting devicesevices
                deviceServicesOutputStr = "Available device service ID(s): \n";
                foreach (MBN_DEVICE_SERVICE availableService in deviceServices)
                {
                    deviceServicesOutputStr = deviceServicesOutputStr + availableService.DeviceServiceID + "\n";

                    // The ID is matched case-insensitively because the same GUID can be written in
                    // upper or lower case.
                    if (String.Compare(availableService.DeviceServiceID, "{c08a26dd-7718-4382-aa52-50f15767174e}", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        deviceServicesOutputStr += "\nTORTAVIA CUF Service is present";
                        
                        deviceService = m_MbnDeviceServicesContext.GetDeviceService(availableService.DeviceServiceID);
                        // Opening the session is asynchronous; requestId identifies the request
                        // and is overwritten later by SetCommand.
                        deviceService.OpenCommandSession(out requestId);

                        // Checks the session state up to 100 times, 10 ms apart, about a second in
                        // all; if it never reports open, no command is sent.
                        for (int i = 0; i < 100; i++)
                        {
                            if (deviceService.IsCommandSessionOpen == 1)
                            {
                                // Command ID 2 is used for every payload; the first byte of the
                                // payload selects the action.
                                replyReceived = false;
                                deviceService.SetCommand(2, payload, out requestId);

                                // Waits about two seconds for the reply, as Program waits for getVersion.
                                for (int j = 0; j < 20 && !replyReceived; j++)
                                {
                                    Thread.Sleep(100);
                                }

                                break;
                            }
                            Thread.Sleep(10);
                        }

                        deviceServicesOutputStr = deviceServicesOutputStr + "\nWaiting for OpenCommandSession to complete for requestId: " + requestId.ToString() + "\n";
                    }
                }
            }
            catch (Exception)
            {
                deviceServicesOutputStr = "";
            }
            finally
            {
                // Program routes Debug output to the console, so the report reaches the user.
                Debug.WriteLine(deviceServicesOutputStr);
            }
        }

        /// <summary>
        /// Reads the modem's reply, laid out as tortavia_ex_msg_buf_s_type: a 32-bit type, a 32-bit
        /// id, the 32-bit length of the data, then the data as ASCII text. The CUF version is kept for
        /// Program; any other reply is written to the console.
        /// </summary>
        public void OnSetCommandComplete(IMbnDeviceService deviceService, UInt32 responseID, byte[] deviceServiceData, int status, UInt32 requestID)
        {
            uint type = BitConverter.ToUInt32(deviceServiceData, 0);
            int length = (int)BitConverter.ToUInt32(deviceServiceData, 8);
            string text = Encoding.ASCII.GetString(deviceServiceData, 12, length);

            if (type == (uint)tortavia_ex_cid_command.get_cuf_version)
            {
                version_info = text;
                Program.getVersion = true;
            }
            else
            {
                Console.WriteLine(text);
            }
            replyReceived = true;
        }

        public void OnQuerySupportedCommandsComplete(IMbnDeviceService deviceService, UInt32[] commandIDList, int status, UInt32 requestID) { }
        public void OnOpenCommandSessionComplete(IMbnDeviceService deviceService, int status, UInt32 requestID) { }
        public void OnCloseCommandSessionComplete(IMbnDeviceService deviceService, int status, UInt32 requestID) { }
        public void OnQueryCommandComplete(IMbnDeviceService deviceService, UInt32 responseID, byte[] deviceServiceData, int status, UInt32 requestID) { }
        public void OnEventNotification(IMbnDeviceService deviceService, UInt32 eventID, byte[] deviceServiceData) { }
        public void OnOpenDataSessionComplete(IMbnDeviceService deviceService, int status, UInt32 requestID) { }
        public void OnCloseDataSessionComplete(IMbnDeviceService deviceService, int status, UInt32 requestID) { }
        public void OnWriteDataComplete(IMbnDeviceService deviceService, int status, UInt32 requestID) { }
        public void OnReadData(IMbnDeviceService deviceService, byte[] deviceServiceData) { }
        public void OnInterfaceStateChange(string InterfaceID, MBN_DEVICE_SERVICES_INTERFACE_STATE stateChange) { }

        /// <summary>
        /// Creates each manager only when its field is still null, so calling this again does not
        /// replace existing objects.
        /// </summary>
        private void Init()
        {
            if (m_MbnInterfaceManager == null)
            {
                m_MbnInterfaceManager = (IMbnInterfaceManager)new MbnInterfaceManager();
            }

            if (m_MbnConnectionManager == null)
            {
                m_MbnConnectionManager = (IMbnConnectionManager)new MbnConnectionManager();
            }

            if (m_MbnDeviceServicesManager == null)
            {
                m_MbnDeviceServicesManager = (IMbnDeviceServicesManager)new MbnDeviceServicesManager();
            }


            // The interface must be found before the services context can be requested, because
            // the context is keyed by the interface ID.
            if (m_MbnInterface == null)
            {
                m_MbnInterface = GetFirstInterface();
            }



            if (m_MbnDeviceServicesContext == null)
            {
                // If no broadband interface exists, m_MbnInterface is null and this line throws.
                m_MbnDeviceServicesContext = m_MbnDeviceServicesManager.GetDeviceServicesContext(m_MbnInterface.InterfaceID);
            }
        }
    }




}
