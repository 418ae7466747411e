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
            using (Process scProcess = new Process())
            {
                scProcess.StartInfo.UseShellExecute = true;
                scProcess.StartInfo.FileName = "netsh";
                scProcess.StartInfo.Arguments = arguments;
                scProcess.StartInfo.CreateNoWindow = true;
                scProcess.StartInfo.Verb = "RunAs";
                scProcess.Start();
                scProcess.WaitForExit();
            }
        }
    }
}
