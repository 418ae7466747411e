/*
 * Static helpers that install, remove, start, stop and probe a Windows service. Each acts on one
 * service per call and blocks: the process-based ones launch a system tool through the RunAs verb,
 * which asks for elevation, and wait for it to exit, while the ServiceController-based ones wait
 * up to one minute for the target state. The install, remove, start and stop helpers return no
 * result, so a caller that needs the outcome must query ServiceExists or the service status
 * afterwards.
 */
using System;
using System.Diagnostics;
using System.ServiceProcess;
using System.Threading;
using Timer = System.Timers.Timer;

namespace TORBERIAConfigApp
{
    /// <summary>
    /// Four ways of controlling the service: the numeric suffix picks ServiceController (3),
    /// sc.exe (2), net.exe (1), or installutil (4).
    /// </summary>
    class ServiceControl
    {
        /// <summary>
        /// Program uses this both to address the service and, with ".exe" appended, as the file
        /// name of the binary passed to ServiceInstall4.
        /// </summary>
        public static string ServiceName = "WaveTorberiaService"; 
        /// <summary>
        /// Not used by the methods below; they wait up to one minute instead.
        /// </summary>
        public const int ServiceTimeout = 10 * 1000; 

        /// <summary>
        /// Strips every double quote rather than escaping it, then wraps the rest in quotes so
        /// paths with spaces stay one argument; null becomes "", and my "svc" becomes "my svc" in
        /// quotes.
        /// </summary>
        private static string QuoteArgument(string value)
        {
            return "\"" + (value ?? "").Replace("\"", "") + "\"";
        }

        /// <summary>
        /// Runs the .NET Framework 4 installutil on the given assembly, which registers services
        /// from the installer classes in that assembly; the tool path points at the 32-bit
        /// Framework folder.
        /// </summary>
        public static void ServiceInstall4(string binPath)
        {
            using (Process scProcess = new Process())
            {
                scProcess.StartInfo.UseShellExecute = true;
                scProcess.StartInfo.FileName = "C:\\Windows\\Microsoft.NET\\Framework\\v4.0.30319\\installutil.exe";
                scProcess.StartInfo.Arguments = QuoteArgument(binPath);
                scProcess.StartInfo.CreateNoWindow = true;
                scProcess.StartInfo.Verb = "RunAs";
                scProcess.Start();
                scProcess.WaitForExit();
            }
        }

        /// <summary>
        /// Same tool with /u, which runs the assembly's installers in uninstall mode.
        /// </summary>
        public static void ServiceUninstall4(string binPath)
        {
            using (Process scProcess = new Process())
            {
                scProcess.StartInfo.UseShellExecute = true;
                scProcess.StartInfo.FileName = "C:\\Windows\\Microsoft.NET\\Framework\\v4.0.30319\\installutil.exe";
                scProcess.StartInfo.Arguments = "/u " + QuoteArgument(binPath);
                scProcess.StartInfo.CreateNoWindow = true;
                scProcess.StartInfo.Verb = "RunAs";
                scProcess.Start();
                scProcess.WaitForExit();
            }
        }

        /// <summary>
        /// sc expects each option name to end with '=' and be followed by a space, hence "binpath=
        /// " and "start= auto"; auto makes the service start at boot.
        /// </summary>
        public static void ServiceInstall2(string serviceName, string binPath)
        {
            using (Process scProcess = new Process())
            {
                scProcess.StartInfo.UseShellExecute = true;
                scProcess.StartInfo.FileName = "sc";
                scProcess.StartInfo.Arguments = "create " + QuoteArgument(serviceName) + " binpath= " + QuoteArgument(binPath) + " start= auto";
                scProcess.StartInfo.CreateNoWindow = true;
                scProcess.StartInfo.Verb = "RunAs";
                scProcess.Start();
                scProcess.WaitForExit();
            }
        }

        /// <summary>
        /// sc delete only marks the service for deletion and does not stop it, so Program stops it
        /// before calling this.
        /// </summary>
        public static void ServiceUninstall2(string serviceName)
        {
            using (Process scProcess = new Process())
            {
                scProcess.StartInfo.UseShellExecute = true;
                scProcess.StartInfo.FileName = "sc";
                scProcess.StartInfo.Arguments = "delete " + QuoteArgument(serviceName);
                scProcess.StartInfo.CreateNoWindow = true;
                scProcess.StartInfo.Verb = "RunAs";
                scProcess.Start();
                scProcess.WaitForExit();
            }
        }

        /// <summary>
        /// Returns true only when the service's properties can be read.
        /// </summary>
        public static bool ServiceExists(string serviceName)
        {
            bool exists = false; 
            try
            {
                // Constructing a ServiceController does not look the service up; the first
                // property read does, throwing InvalidOperationException for an unknown name,
                // which the catch below turns into false.
                using (var s = new ServiceController(serviceName))
                {
                    if (s == null)
                    {
                        Console.WriteLine("No service: " + serviceName);
                    }
                    else
                    {
                        Console.WriteLine("ServiceName: " + s.ServiceName);
                        Console.WriteLine("DisplayName: " + s.DisplayName);
                        Console.WriteLine("ServiceType : " + s.ServiceType.ToString());
                        Console.WriteLine("StartType : " + s.StartType.ToString());
                        Console.WriteLine("Status: " + s.Status.ToString());
                        exists = true; 
                    }
                }
            }
            catch (Exception)
            {
                Trace.WriteLine("No service: " + serviceName);
            }
            return exists; 
        }

        /// <summary>
        /// Stop is issued only when the status is not Stopped, so calling this on a stopped service
        /// does nothing; an unknown service name throws from the Status read and is not caught
        /// here.
        /// </summary>
        public static void StopService3(string serviceName)
        {
            using (ServiceController controller = new ServiceController(serviceName))
            {
                if (controller != null)
                {
                    TimeSpan serviceWait = TimeSpan.FromMinutes(1);
                    if (controller.Status != ServiceControllerStatus.Stopped)
                    {
                        controller.Stop();
                        // WaitForStatus throws System.ServiceProcess.TimeoutException if Stopped
                        // is not reached within the minute.
                        controller.WaitForStatus(ServiceControllerStatus.Stopped, serviceWait);
                    }
                }
            }
        }

        /// <summary>
        /// Mirror of StopService3: starts only when not already Running and waits up to one minute
        /// for Running, with the same exceptions.
        /// </summary>
        public static void StartService3(string serviceName) 
        {
            using (ServiceController controller = new ServiceController(serviceName))
            {
                if (controller != null)
                {
                    TimeSpan serviceWait = TimeSpan.FromMinutes(1);
                    if (controller.Status != ServiceControllerStatus.Running)
                    {
                        controller.Start();
                        controller.WaitForStatus(ServiceControllerStatus.Running, serviceWait);
                    }
                }
            }
        }

        /// <summary>
        /// sc start returns once the start request is sent and does not wait for the Running state.
        /// </summary>
        public static void ServiceStart2(string serviceName)
        {
            using (Process scProcess = new Process())
            {
                scProcess.StartInfo.UseShellExecute = true;
                scProcess.StartInfo.FileName = "sc";
                scProcess.StartInfo.Arguments = "start " + QuoteArgument(serviceName);
                scProcess.StartInfo.CreateNoWindow = true;
                scProcess.StartInfo.Verb = "RunAs";
                scProcess.Start();
                scProcess.WaitForExit();
            }
        }

        public static void ServiceStop2(string serviceName)
        {
            using (Process scProcess = new Process())
            {
                scProcess.StartInfo.UseShellExecute = true;
                scProcess.StartInfo.FileName = "sc";
                scProcess.StartInfo.Arguments = "stop " + QuoteArgument(serviceName);
                scProcess.StartInfo.CreateNoWindow = true;
                scProcess.StartInfo.Verb = "RunAs";
                scProcess.Start();
                scProcess.WaitForExit();
            }
        }

        /// <summary>
        /// net accepts either the display name or the service name, and unlike sc it waits for the
        /// service to finish starting.
        /// </summary>
        public static void ServiceStart1(string serviceDisplayName)
        {
            using (Process scProcess = new Process())
            {
                scProcess.StartInfo.UseShellExecute = true;
                scProcess.StartInfo.FileName = "net";
                scProcess.StartInfo.Arguments = "start " + QuoteArgument(serviceDisplayName);
                scProcess.StartInfo.CreateNoWindow = true;
                scProcess.StartInfo.Verb = "RunAs";
                scProcess.Start();
                scProcess.WaitForExit();
            }
        }

        public static void ServiceStop1(string serviceDisplayName)
        {
            using (Process scProcess = new Process())
            {
                scProcess.StartInfo.UseShellExecute = true;
                scProcess.StartInfo.FileName = "net";
                scProcess.StartInfo.Arguments = "stop " + QuoteArgument(serviceDisplayName);
                scProcess.StartInfo.CreateNoWindow = true;
                scProcess.StartInfo.Verb = "RunAs";
                scProcess.Start();
                scProcess.WaitForExit();
            }
        }
    }
}
