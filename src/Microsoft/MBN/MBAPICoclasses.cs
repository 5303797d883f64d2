using System.Runtime.InteropServices;
namespace Microsoft.MBN
{
    // MbnInterfaceManager coclass
    //
    // The Windows mobile broadband service's interface manager; cast to IMbnInterfaceManager.
    //
    [ComImport, Guid("BDFEE05B-4418-11DD-90ED-001C257CCFF1")]
    public class MbnInterfaceManager
    {
    }

    // MbnConnectionManager coclass
    //
    // The Windows mobile broadband service's connection manager; cast to IMbnConnectionManager.
    //
    [ComImport, Guid("BDFEE05C-4418-11DD-90ED-001C257CCFF1")]
    public class MbnConnectionManager
    {
    }

    // MbnDeviceServicesManager coclass
    //
    // The Windows mobile broadband service's device services manager; cast to
    // IMbnDeviceServicesManager or IConnectionPointContainer.
    //
    [ComImport, Guid("2269DAA3-2A9F-4165-A501-CE00A6F7A75B")]
    public class MbnDeviceServicesManager
    {
    }
}
