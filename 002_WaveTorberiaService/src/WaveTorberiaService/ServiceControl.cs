using System.Diagnostics;

namespace WaveTorberiaService
{
    /// <summary>
    /// The settings tool's service control, plus the firewall rule that opens the service port.
    /// The rule is named after the service, so FirewallDelete needs no argument.
    /// </summary>
    class ServiceControl : TORBERIAConfigApp.ServiceControl
    {
        public static void FirewallPortAdd(int port)
        {
            Netsh("advfirewall firewall add rule name=" + ServiceName + " dir=in action=allow protocol=TCP localport=" + port);
        }

        public static void FirewallDelete()
        {
            Netsh("advfirewall firewall delete rule name=" + ServiceName);
        }

        private static void Netsh(string arguments)
        {
            using (Process netshProcess = new Process())
            {
                netshProcess.StartInfo.UseShellExecute = true;
                netshProcess.StartInfo.FileName = "netsh";
                netshProcess.StartInfo.Arguments = arguments;
                netshProcess.StartInfo.CreateNoWindow = true;
                netshProcess.StartInfo.Verb = "RunAs";
                netshProcess.Start();
                netshProcess.WaitForExit();
            }
        }
    }
}
