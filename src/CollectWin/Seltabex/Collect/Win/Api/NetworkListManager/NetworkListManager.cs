/*
 * Creates a COM object from a fixed class ID through the runtime's COM activation and returns it
 * cast to the network list manager interface.
 */
using System;
using System.Runtime.InteropServices;

namespace Diag.Collect.Win.Api.NetworkListManager
{
    public static class NetworkListManager
    {
        static Guid CLSID_NetworkListManager = new Guid("DCB00C01-570F-4A9B-8D69-199FDBA5723B");
        public static INetworkListManager GetInstance()
        {
            return (INetworkListManager)Activator.CreateInstance(
                Type.GetTypeFromCLSID(CLSID_NetworkListManager));
        }
    }
}
