using System;
using System.Collections.Generic;

using Microsoft.MBN;

namespace CUFConsoleForWin8MBIMInInterop
{
    /// <summary>
    /// Wraps the Windows mobile broadband COM managers and sends commands to one device service on
    /// the first broadband interface.
    /// </summary>
    class MBIMManager
    {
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
        

        private MBIMManager()
        {
            Init();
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
        /// Finds the device service with the fixed ID, opens a command session on it and sends
        /// either the switch-to-download or the get-version payload.
        /// </summary>
        public void EnumerateMBIMCom(bool isSwitch)
        {
            try
            {
                deviceServicesOutputStr = "";
                IReadOnlyList<MBN_DEVICE_SERVICE> deviceServices = m_MbnDeviceServicesContext.EnumerateDeviceServices();

                IMbnDeviceService deviceService;

                uint requestId = 0;
                // Each payload is 1000 bytes with only the first byte set: 1 requests the switch
                // to download, 2 requests the version.
                byte[] SWITCH_TO_DOWNLOAD = new byte[1000]; SWITCH_TO_DOWNLOAD[0] = 1;
                byte[] GET_VERSION = new byte[1000]; GET_VERSION[0] = 2;


                // If the count is zero, then there are no devices to list
                if (deviceServices.Count == 0)
                {
                    deviceServicesOutputStr = "No device";

                    return;
                }

                // just to check we're getting devicesevices
                deviceServicesOutputStr = "Available device service ID(s): \n";
                foreach (MBN_DEVICE_SERVICE deviceService2 in deviceServices)
                {
                    deviceServicesOutputStr = deviceServicesOutputStr + deviceService2.DeviceServiceID + "\n";

                    // The ID is matched case-insensitively because the same GUID can be written in
                    // upper or lower case.
                    if (String.Compare(deviceService2.DeviceServiceID, "{c08a26dd-7718-4382-aa52-50f15767174e}", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        deviceServicesOutputStr += "\nTORTAVIA CUF Service is present";
                        
                        deviceService = m_MbnDeviceServicesContext.GetDeviceService(deviceService2.DeviceServiceID);
                        // Opening the session is asynchronous; requestId identifies the request
                        // and is overwritten later by SetCommand.
                        deviceService.OpenCommandSession(out requestId);

                        // Checks the session state up to 100 times with no delay between checks;
                        // if it never reports open, no command is sent.
                        for (int i = 0; i < 100; i++)
                        {
                            if (deviceService.IsCommandSessionOpen == 1)
                            {
                                if (isSwitch)
                                {
                                    // Command ID 2 is used for both payloads; the first byte of
                                    // the payload selects the action.
                                    deviceService.SetCommand(2, SWITCH_TO_DOWNLOAD, out requestId);
                                }
                                else
                                {
                                    deviceService.SetCommand(2, GET_VERSION, out requestId);
                                }

                                break;
                            }
                        }

                        deviceServicesOutputStr = deviceServicesOutputStr + "\nWaiting for OpenCommandSession to complete for requestId: " + requestId.ToString() + "\n";
                    }
                }
            }
            catch (Exception ex)
            {
                deviceServicesOutputStr = "";
            }
        }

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
