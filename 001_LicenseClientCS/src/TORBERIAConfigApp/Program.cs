/*
 * Runs one service-control action picked by command-line switches, or else opens the management
 * window. First it fills LicenseEnvironment's shared machine-code and device-id byte lists, each
 * only if still empty: the machine code from a network adapter's physical address, the device id
 * from the OS serial number. Switches match case-insensitively, with or without a leading slash,
 * and stop outranks start, install and uninstall.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LicenseClientCS;
using LicenseWebAPI.Local;
using Utility.Debug;

namespace TORBERIAConfigApp
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            bool isStartService = false;
            bool isStopService = false;
            bool isInstallService = false;
            bool isUninstallService = false;
            string serviceName = ServiceControl.ServiceName;
            string servicebinFilename = ServiceControl.ServiceName + ".exe";
            NetworkUtil.Initialize();

            // Flags accumulate over all arguments, so "/Install STOPSERVICE" sets two flags;
            // unknown arguments are ignored.
            foreach (var item in args)
            {
                if (item.ToLower() == "startservice" || item.ToLower() == "/startservice")
                {
                    
                    isStartService = true;
                }
                if (item.ToLower() == "stopservice" || item.ToLower() == "/stopservice")
                {
                    isStopService = true;
                }
                if (item.ToLower() == "install" || item.ToLower() == "/install")
                {

                    isInstallService = true;
                }
                if (item.ToLower() == "uninstall" || item.ToLower() == "/uninstall")
                {
                    isUninstallService = true;
                }
            }
            // Three lookups are tried in turn, the next only when the previous returns null or an
            // empty dictionary; if all three fail the list stays empty.
            if (LicenseEnvironment.ByteMachineCodes.Count == 0)
            {
                Log.DebugLog("ByteMachineCodes generate");
                Dictionary<string, byte[]> ip4_and_address = null;
                ip4_and_address = NetworkUtil.GetPrimaryIp4AndPhysicalAddress();
                if (ip4_and_address == null || ip4_and_address.Count == 0)
                {
                    ip4_and_address = NetworkUtil.GetUpIp4AndPhysicalAddress();
                    if (ip4_and_address == null || ip4_and_address.Count == 0)
                    {
                        ip4_and_address = NetworkUtil.GetIp4AndPhysicalAddress();
                    }
                }
                if (ip4_and_address != null && ip4_and_address.Count > 0)
                {
                    // Only the first entry enumerated is used, and its address bytes, not the IPv4
                    // key, become the machine code.
                    string ip4 = ip4_and_address.First().Key;
                    byte[] ip4_physical_address = ip4_and_address.First().Value;
                    LicenseEnvironment.ByteMachineCodes.AddRange(ip4_physical_address);
                }
            }
            if (LicenseEnvironment.ByteDeviceIds.Count == 0)
            {
                Log.DebugLog("ByteDeviceIds generate");
                string os_serial = HardwareInfo.GetOSSerialNumber();
                // Dashes are stripped before ASCII encoding, so a serial "AB-12" yields the four
                // bytes of "AB12".
                os_serial = os_serial.Replace("-", "");
                byte[] values = System.Text.Encoding.ASCII.GetBytes(os_serial);
                LicenseEnvironment.ByteDeviceIds.AddRange(values);
            }
            if (isStopService)
            {
                ServiceControl.StopService3(serviceName);
            }
            else if (isStartService)
            {
                ServiceControl.StartService3(serviceName);
            }
            else if (isInstallService)
            {
                // The installer is given the service executable expected in this application's own
                // base directory, named after ServiceName.
                ServiceControl.ServiceInstall4(AppDomain.CurrentDomain.BaseDirectory + servicebinFilename);
            }
            else if (isUninstallService)
            {
                // The service is stopped before sc deletes it; StopService3 waits up to one minute
                // for the Stopped state.
                ServiceControl.StopService3(serviceName);
                ServiceControl.ServiceUninstall2(serviceName);
            }
            else
            {
                // These two calls must come before the first form is created; Run then blocks
                // until the form closes.
                System.Windows.Forms.Application.EnableVisualStyles();
                System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);
                System.Windows.Forms.Application.Run(new TORBERIAManageForm());
            }
        }

    }
}
