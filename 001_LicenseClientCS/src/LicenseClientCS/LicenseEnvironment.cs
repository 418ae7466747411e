using System.Collections.Generic;

namespace LicenseClientCS
{
    /// <summary>
    /// This machine's identity for the licence server, filled once per process: the MAC address
    /// bytes and the ASCII bytes of the OS serial number without dashes.
    /// </summary>
    static class LicenseEnvironment
    {
        public static List<byte> ByteMachineCodes { get; } = new List<byte>();
        public static List<byte> ByteDeviceIds { get; } = new List<byte>();
    }
}
