using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace LicenseWebAPI.Local
{
    /// <summary>
    /// The machine's network adapters as IPv4 address text to physical (MAC) address bytes.
    /// Loopback and adapters without a physical address are left out.
    /// </summary>
    static class NetworkUtil
    {
        private static NetworkInterface[] _Interfaces = null;

        /// <summary>
        /// Reads the adapters once; the Get methods read them on first use when this was not called.
        /// </summary>
        public static void Initialize()
        {
            _Interfaces = NetworkInterface.GetAllNetworkInterfaces()
                .Where(x => x.NetworkInterfaceType != NetworkInterfaceType.Loopback && x.GetPhysicalAddress().GetAddressBytes().Length > 0)
                .ToArray();
        }

        /// <summary>
        /// Adapters that are up and have an IPv4 gateway.
        /// </summary>
        public static Dictionary<string, byte[]> GetPrimaryIp4AndPhysicalAddress()
        {
            return GetIp4AndPhysicalAddress(x => x.OperationalStatus == OperationalStatus.Up
                && x.GetIPProperties().GatewayAddresses.Any(g => g.Address.AddressFamily == AddressFamily.InterNetwork));
        }

        public static Dictionary<string, byte[]> GetUpIp4AndPhysicalAddress()
        {
            return GetIp4AndPhysicalAddress(x => x.OperationalStatus == OperationalStatus.Up);
        }

        public static Dictionary<string, byte[]> GetIp4AndPhysicalAddress()
        {
            return GetIp4AndPhysicalAddress(x => true);
        }

        private static Dictionary<string, byte[]> GetIp4AndPhysicalAddress(System.Func<NetworkInterface, bool> filter)
        {
            if (_Interfaces == null)
            {
                Initialize();
            }
            Dictionary<string, byte[]> result = new Dictionary<string, byte[]>();
            foreach (NetworkInterface adapter in _Interfaces.Where(filter))
            {
                foreach (UnicastIPAddressInformation address in adapter.GetIPProperties().UnicastAddresses)
                {
                    if (address.Address.AddressFamily == AddressFamily.InterNetwork)
                    {
                        result[address.Address.ToString()] = adapter.GetPhysicalAddress().GetAddressBytes();
                    }
                }
            }
            return result;
        }
    }
}
