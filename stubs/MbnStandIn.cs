// Stand-in for the Windows mobile broadband service and a modem with the CUF device service.
// The build compiles it off Windows in place of the COM coclasses in src/Microsoft/MBN/MBAPICoclasses.cs,
// so that the program's own code runs unchanged from Main to the modem's reply. It is not a modem.
//
// MBN_STANDIN_SERVICES: the modem's device service IDs, comma-separated. Unset, the MBIM Basic Connect
// service and the CUF service (written in upper case); set but empty, the modem has no device services.
// MBN_STANDIN_VERSIONS: the modem's versions as name=value pairs separated by ';', the first being the
// CUF version. Unset, a default set of three.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace Microsoft.MBN
{
    /// <summary>
    /// Reports the stand-in modem's one interface.
    /// </summary>
    public class MbnInterfaceManager : IMbnInterfaceManager
    {
        public IMbnInterface[] GetInterfaces()
        {
            return new IMbnInterface[] { new StandInInterface() };
        }
    }

    /// <summary>
    /// The stand-in modem's interface, with a fixed ID.
    /// </summary>
    class StandInInterface : IMbnInterface
    {
        public string InterfaceID { get { return "{6D1F4C2A-0B3E-4E57-9A8C-2F7D1E5B3C90}"; } }

        public IMbnConnection GetConnection()
        {
            throw new NotSupportedException("The stand-in has no connections.");
        }
    }

    /// <summary>
    /// Nothing is called on the connection manager.
    /// </summary>
    public class MbnConnectionManager : IMbnConnectionManager
    {
    }

    /// <summary>
    /// Hands out the modem's device services context and keeps the sinks advised for its events;
    /// it is its own connection point for IMbnDeviceServicesEvents.
    /// </summary>
    public class MbnDeviceServicesManager : IMbnDeviceServicesManager, IConnectionPointContainer, IConnectionPoint
    {
        private readonly Dictionary<uint, IMbnDeviceServicesEvents> sinks = new Dictionary<uint, IMbnDeviceServicesEvents>();
        private uint lastCookie;

        public IMbnDeviceServicesContext GetDeviceServicesContext(string networkInterfaceID)
        {
            return new StandInDeviceServicesContext(this);
        }

        public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP)
        {
            if (riid != typeof(IMbnDeviceServicesEvents).GUID)
            {
                // CONNECT_E_NOCONNECTION
                throw new COMException("No connection point for " + riid, unchecked((int)0x80040200));
            }
            ppCP = this;
        }

        public void Advise(object pUnkSink, out UInt32 pdwCookie)
        {
            lock (sinks)
            {
                pdwCookie = ++lastCookie;
                sinks[pdwCookie] = (IMbnDeviceServicesEvents)pUnkSink;
            }
        }

        public void Unadvise(UInt32 dwCookie)
        {
            lock (sinks)
            {
                sinks.Remove(dwCookie);
            }
        }

        /// <summary>
        /// The sinks advised now.
        /// </summary>
        internal IMbnDeviceServicesEvents[] Sinks()
        {
            lock (sinks)
            {
                return sinks.Values.ToArray();
            }
        }
    }

    /// <summary>
    /// Lists the device services that MBN_STANDIN_SERVICES names.
    /// </summary>
    class StandInDeviceServicesContext : IMbnDeviceServicesContext
    {
        private readonly MbnDeviceServicesManager manager;

        public StandInDeviceServicesContext(MbnDeviceServicesManager manager)
        {
            this.manager = manager;
        }

        public MBN_DEVICE_SERVICE[] EnumerateDeviceServices()
        {
            string ids = Environment.GetEnvironmentVariable("MBN_STANDIN_SERVICES")
                ?? "{A289CC33-BCBB-8B4F-B6B0-133EC2AAE6DF},{C08A26DD-7718-4382-AA52-50F15767174E}";
            return ids.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(id => new MBN_DEVICE_SERVICE { DeviceServiceID = id.Trim() })
                .ToArray();
        }

        public IMbnDeviceService GetDeviceService(string deviceServiceID)
        {
            return new StandInDeviceService(deviceServiceID, manager);
        }
    }

    /// <summary>
    /// One device service of the modem. Its command session opens, and its commands are answered,
    /// a short while later on another thread, as the real service's are.
    /// </summary>
    class StandInDeviceService : IMbnDeviceService
    {
        private readonly MbnDeviceServicesManager manager;
        private volatile int sessionOpen;
        private int lastRequestId;

        public StandInDeviceService(string deviceServiceID, MbnDeviceServicesManager manager)
        {
            DeviceServiceID = deviceServiceID;
            this.manager = manager;
        }

        public string DeviceServiceID { get; private set; }

        public int IsCommandSessionOpen { get { return sessionOpen; } }

        public void OpenCommandSession(out UInt32 requestID)
        {
            requestID = (uint)Interlocked.Increment(ref lastRequestId);
            Later(() => sessionOpen = 1);
        }

        public void CloseCommandSession(out UInt32 requestID)
        {
            requestID = (uint)Interlocked.Increment(ref lastRequestId);
            sessionOpen = 0;
        }

        /// <summary>
        /// Answers through each sink's OnSetCommandComplete with a message laid out as a 32-bit
        /// type (the request's), a 32-bit id 0, the 32-bit length of the text, then the text in ASCII.
        /// </summary>
        public void SetCommand(UInt32 commandID, byte[] deviceServiceData, out UInt32 requestID)
        {
            if (sessionOpen != 1)
            {
                throw new InvalidOperationException("The command session is not open.");
            }
            uint id = (uint)Interlocked.Increment(ref lastRequestId);
            requestID = id;
            uint type = BitConverter.ToUInt32(deviceServiceData, 0);
            byte[] text = Encoding.ASCII.GetBytes(Reply(type));
            byte[] reply = BitConverter.GetBytes(type)
                .Concat(BitConverter.GetBytes(0u))
                .Concat(BitConverter.GetBytes((uint)text.Length))
                .Concat(text)
                .ToArray();
            Later(() =>
            {
                foreach (IMbnDeviceServicesEvents sink in manager.Sinks())
                {
                    sink.OnSetCommandComplete(this, commandID, reply, 0, id);
                }
            });
        }

        /// <summary>
        /// The modem's answer to a request: 2 the CUF version, 4 every version, 1, 3 and 5 the
        /// switch to download, debug or network adapter (RNDIS) mode.
        /// </summary>
        private static string Reply(uint type)
        {
            string[][] versions = (Environment.GetEnvironmentVariable("MBN_STANDIN_VERSIONS") ?? "CUF=1.0.3;Firmware=2.4.1;Hardware=B")
                .Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(pair => pair.Split(new[] { '=' }, 2))
                .ToArray();
            switch (type)
            {
                case 1: return "The modem switches to download mode.";
                case 2: return versions.Length == 0 ? "" : versions[0].Last();
                case 3: return "The modem switches to debug mode.";
                case 4: return string.Join("\n", versions.Select(v => v[0] + ": " + v.Last()));
                case 5: return "The modem switches to network adapter (RNDIS) mode.";
                default: return "Unknown request type " + type + ".";
            }
        }

        private static void Later(Action action)
        {
            ThreadPool.QueueUserWorkItem(state =>
            {
                Thread.Sleep(50);
                action();
            });
        }
    }
}
