using Microsoft.Win32;

namespace LicenseWebAPI.Local
{
    static class HardwareInfo
    {
        /// <summary>
        /// The Windows product id (value ProductId of HKLM\SOFTWARE\Microsoft\Windows NT\CurrentVersion),
        /// for example "00330-80000-00000-AA123"; "" when it is absent.
        /// </summary>
        public static string GetOSSerialNumber()
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion"))
            {
                return key?.GetValue("ProductId") as string ?? "";
            }
        }
    }
}
