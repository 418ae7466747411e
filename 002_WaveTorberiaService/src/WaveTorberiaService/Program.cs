/*
 * Chooses between two modes from its arguments. In the first, it calls ServiceControl's stop or
 * start routine for ServiceControl.ServiceName and exits; install and uninstall take the same
 * stop-and-exit path as stopservice. In the second, it turns on trace auto-flush, optionally adds
 * a timestamped log file, and initializes the network utility. It then runs TorberiaService either
 * in the foreground with a console or under the Service Control Manager through ServiceBase.Run.
 */
using System;
using System.Configuration.Install;
using System.ServiceProcess;
using System.Runtime.InteropServices;

namespace WaveTorberiaService
{
    static class Program
    {
        [DllImport("kernel32.dll", SetLastError = true)]
        static extern bool AllocConsole();
        [DllImport("kernel32.dll", SetLastError = true)]
        static extern bool FreeConsole();

        [DllImport("kernel32", SetLastError = true)]
        static extern bool AttachConsole(int dwProcessId);
        [DllImport("user32.dll")]
        static extern IntPtr GetForegroundWindow();
        [DllImport("user32.dll", SetLastError = true)]
        static extern uint GetWindowThreadProcessId(IntPtr hWnd, out int lpdwProcessId);
        [DllImport("kernel32.dll")]
        static extern IntPtr GetConsoleWindow();
        [DllImport("user32.dll")]
        static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);



        /// <summary>
        /// 해당 응용 프로그램의 주 진입점입니다.
        /// </summary>
        static void Main(string[] args)
        {
            bool isStart = false;
            bool isStop = false;
            bool isInstall = false;
            bool isUninstall = false;
            bool isConsole = false;
            bool isTrace = false;

            // Each argument is traced, then compared in lower case, and every flag except console
            // also accepts a leading slash, so "/Install" sets isInstall. Unknown arguments are
            // ignored, and several flags may be set together.
            foreach (var arg in args)
            {
                Utility.Debug.Log.TraceLog(arg);
                if (arg.ToLower() == "console")
                    isConsole = true;
                else if (arg.ToLower() == "startservice" || arg.ToLower() == "/startservice")
                    isStart = true;

                else if (arg.ToLower() == "stopservice" || arg.ToLower() == "/stopservice")
                    isStop = true;

                else if (arg.ToLower() == "install" || arg.ToLower() == "/install")
                    isInstall = true;

                else if (arg.ToLower() == "uninstall" || arg.ToLower() == "/uninstall")
                    isUninstall = true;
                else if (arg.ToLower() == "trace" || arg.ToLower() == "/trace")
                    isTrace = true;
            }

            // Flags are acted on in a fixed order: install or uninstall first, then stop, then
            // start. So "startservice stopservice" only runs the stop routine. Each of these
            // branches returns before any tracing setup or service code runs.
            if (isInstall || isUninstall)
            {
                Utility.Debug.Log.TraceLog("WaveTorberiaService:StopService(" + ServiceControl.ServiceName + ")");
                ServiceControl.StopService3(ServiceControl.ServiceName);
                return;
            }
            else if (isStop)
            {
                Utility.Debug.Log.TraceLog("WaveTorberiaService:StopService(" + ServiceControl.ServiceName + ")");
                ServiceControl.StopService3(ServiceControl.ServiceName);
                return;
            }
            else if (isStart)
            {
                Utility.Debug.Log.TraceLog("WaveTorberiaService:StartService(" + ServiceControl.ServiceName + ")");
                ServiceControl.StartService3(ServiceControl.ServiceName);
                return;
            }

            System.Diagnostics.Trace.AutoFlush = true;
            if (isTrace)
            {
                // The file goes in the executable's base directory, named log_ plus the local time
                // as yyyyMMddHHmmss, so runs started in different seconds write different files;
                // append mode joins two runs that start within the same second.
                System.Diagnostics.TextWriterTraceListener writer = new System.Diagnostics.TextWriterTraceListener(new System.IO.StreamWriter(AppDomain.CurrentDomain.BaseDirectory + @"log_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".log", true) { AutoFlush = true });
                writer.TraceOutputOptions = System.Diagnostics.TraceOptions.DateTime;
                System.Diagnostics.Trace.Listeners.Add(writer);
            }

            LicenseWebAPI.Local.NetworkUtil.Initialize();
            // Console mode adds a console trace listener and calls TorberiaService.ServiceStartUp.
            // The process then stays up until a key is pressed, after which
            // TorberiaService.ServiceStop is called.
            if (isConsole)
            {                
                System.Diagnostics.Trace.Listeners.Add(new System.Diagnostics.ConsoleTraceListener());
                Console.WriteLine("Service starting....");
                TorberiaService.ServiceStartUp();
                Console.WriteLine("Press any key to exit");
                Console.ReadKey();
                TorberiaService.ServiceStop();

            }
            else
            {
                // ServiceBase.Run blocks until the service stops; the command-line arguments are
                // also passed to the TorberiaService constructor.
                ServiceBase[] ServicesToRun;
                ServicesToRun = new ServiceBase[]
                {
                new TorberiaService(args)
                };
                ServiceBase.Run(ServicesToRun);
            }
        }
    }
}
