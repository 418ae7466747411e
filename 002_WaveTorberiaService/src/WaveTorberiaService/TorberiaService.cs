/*
 * Runs a Windows service that, on start, loads the shared configuration singleton and connects to
 * the configured video server. It then starts the event handler, the process manager and an HTTP
 * listener, starts the license client and opens the service port in the firewall. Each started
 * component comes back as a Task<IDisposable> kept in the static task list. ServiceStop cancels
 * the shared token and disposes every non-null task result. The listener accepts requests on the
 * Config and Trigger prefixes of the configured port one at a time and passes each context to the
 * process manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;
using System.ServiceProcess;
using System.Threading;
using System.Threading.Tasks;
using Utility.Debug;


namespace WaveTorberiaService
{
    public class TorberiaService : ServiceBase
    {
        /// <summary>
        /// Created anew by each ServiceStartUp and cancelled by ServiceStop, so ServiceStop needs a
        /// prior start for this field to be set.
        /// </summary>
        static CancellationTokenSource cancellationTokenSource = null;
        /// <summary>
        /// Copy of the source's token, taken at start-up; the listener start task, its accept loop
        /// and the accept continuation all observe it.
        /// </summary>
        static CancellationToken cancellationToken;
        /// <summary>
        /// Filled by ServiceStartUp; ServiceStop blocks on each task's Result before disposing it.
        /// </summary>
        static List<Task<IDisposable>> taskList = new List<Task<IDisposable>>();
        /// <summary>
        /// Only the service name is set here; all start-up work happens in OnStart.
        /// </summary>
        public TorberiaService(string[] args)
        {
            InitializeComponent();
        }

        /// <summary>
        /// Reports START_PENDING with a 100000 ms (100 s) wait hint, so the service control manager
        /// waits while ServiceStartUp runs synchronously, then reports RUNNING. An exception from
        /// ServiceStartUp means RUNNING is never reported.
        /// </summary>
        protected override void OnStart(string[] args)
        {
            DisplaySoftwareInformation();
            Log.TraceLog("OnStart Enter");

            ServiceStatus serviceStatus = new ServiceStatus();
            serviceStatus.dwCurrentState = ServiceState.SERVICE_START_PENDING;
            serviceStatus.dwWaitHint = 100000;
            SetServiceStatus(this.ServiceHandle, ref serviceStatus);

            ServiceStartUp();

            serviceStatus.dwCurrentState = ServiceState.SERVICE_RUNNING;
            SetServiceStatus(this.ServiceHandle, ref serviceStatus);

            Log.TraceLog("OnStart leave");
        }

        /// <summary>
        /// Components are stopped first, then STOP_PENDING and STOPPED are reported back to back,
        /// so the pending state appears only after ServiceStop has returned.
        /// </summary>
        protected override void OnStop()
        {
            Log.TraceLog("OnStop Enter");
            ServiceStop();

            Log.TraceLog("OnStop Change service status");
            ServiceStatus serviceStatus = new ServiceStatus();
            serviceStatus.dwCurrentState = ServiceState.SERVICE_STOP_PENDING;
            serviceStatus.dwWaitHint = 100000;
            SetServiceStatus(this.ServiceHandle, ref serviceStatus);

            serviceStatus.dwCurrentState = ServiceState.SERVICE_STOPPED;
            SetServiceStatus(this.ServiceHandle, ref serviceStatus);
            Log.TraceLog("OnStop leave");
        }

        protected override void OnContinue()
        {
            Log.TraceLog("OnContinue Enter");
            base.OnContinue();
            Log.TraceLog("OnContinue leave");
        }

        protected override void OnPause()
        {
            Log.TraceLog("OnPause Enter");
            base.OnPause();

            Log.TraceLog("OnPause leave");
        }

        protected override void OnShutdown()
        {
            Log.TraceLog("OnShutdown Enter");
            base.OnShutdown();

            Log.TraceLog("OnShutdown leave");
        }

        /// <summary>
        /// Reports the given state for this service's handle to the service control manager;
        /// neither caller checks the returned flag.
        /// </summary>
        [DllImport("advapi32.dll", SetLastError = true)]
        static extern bool SetServiceStatus(IntPtr handle, ref ServiceStatus serviceStatus);

        /// <summary>
        /// 서비스 시작 전처리
        /// </summary>
        public static void ServiceStartUp()
        {
            // Order matters: the config singleton loads before VideoServerStart reads its tokens,
            // and the token source exists before ListenerTask passes cancellationToken to its
            // tasks.
            DisplaySoftwareInformation();
            Log.TraceLog("ServiceStartUp Enter");

            TORBERIAServiceConfigFile.Instance();
            VideoServerStart();

            cancellationTokenSource = new CancellationTokenSource();
            cancellationToken = cancellationTokenSource.Token;

            // Each Start returns a Task<IDisposable>, and ServiceStop later disposes that task's
            // result.
            taskList.Add(VideoServerEventHandler.Instance().Start());

            taskList.Add(TORBERIAManageProcess.Start());

            // The listener starts on a worker thread; its task's result is the listener itself, or
            // null if adding the prefixes or starting failed.
            taskList.Add(ListenerTask());
            LicenseClientCS.LicenseClientHandler.Start();

            // ServiceStop and the listener's accept continuation both call FirewallDelete, so the
            // port opened here is handled again on either path.
            ServiceControl.FirewallPortAdd(TORBERIAServiceConfigFile.Instance().ServicePort);
            Log.TraceLog("ServiceStartUp leave");
        }

        private static void DisplaySoftwareInformation()
        {
            var assembly = Assembly.GetExecutingAssembly();
            foreach (var attribute in assembly.CustomAttributes)
            {
                if (attribute.AttributeType == typeof(AssemblyTitleAttribute))
                {
                    // With no constructor argument, FirstOrDefault yields a default argument whose
                    // Value is null.
                    var value = attribute.ConstructorArguments.FirstOrDefault();
                    Log.TraceLog("Title:{0}", value.Value);
                }
                else if (attribute.AttributeType == typeof(AssemblyDescriptionAttribute))
                {
                    var value = attribute.ConstructorArguments.FirstOrDefault();
                    Log.TraceLog("Description:{0}", value.Value);
                }
                else if (attribute.AttributeType == typeof(AssemblyInformationalVersionAttribute))
                {
                    var value = attribute.ConstructorArguments.FirstOrDefault();
                    Log.TraceLog("InformationalVersion:{0}", value.Value);
                }
                else if (attribute.AttributeType == typeof(AssemblyFileVersionAttribute))
                {
                    var value = attribute.ConstructorArguments.FirstOrDefault();
                    Log.TraceLog("FileVersion:{0}", value.Value);
                }
                else if (attribute.AttributeType == typeof(AssemblyCopyrightAttribute))
                {
                    var value = attribute.ConstructorArguments.FirstOrDefault();
                    Log.TraceLog("Copyright:{0}", value.Value);
                }
            }
        }

        /// <summary>
        /// Uses the configured video server token: no token or a blank hostname does nothing, and
        /// more than one token makes SingleOrDefault throw to the caller. For a single token, it
        /// fetches server information to refresh name, version and cameras. It then creates a
        /// controller whose events feed the shared event handler and starts that controller.
        /// </summary>
        internal static void VideoServerStart()
        {
            var store = TORBERIAServiceConfigFile.Instance();

            VideoServerAccess server = store.VideoAccessTokens.SingleOrDefault();
            if (server != null
                && !string.IsNullOrWhiteSpace(server.hostname))
            {
                try
                {
                    var serverInfo = TORBERIAWaveHelper.VideoServerGet(server.hostname, server.port, server.username, server.password);
                    // A null answer keeps the previous name, version and cameras, but the
                    // controller is still created and started.
                    if (serverInfo != null)
                    {
                        server.systemname = serverInfo.systemname;
                        server.Version = serverInfo.serverversion;
                        server.SystemInfo = serverInfo;

                        // Cleared before refilling so cameras from an earlier connection do not
                        // remain.
                        server.Cameras.Clear();
                        server.Cameras.AddRange(TORBERIAServiceUtil.Get(serverInfo.cameras));
                    }

                    server.Controller = new WaveServerController(server);
                    server.Controller.VideoServerEvent += VideoServerEventHandler.Instance().VideoServerEventRaise;
                    server.Controller.Start();
                }
                catch (Exception ex)
                {
                    // Failures, including one from the controller's Start, are traced with host
                    // and user and not rethrown, so the service start goes on.
                    Log.TraceLog("{0}{1} Error:",server.hostname,server.username);
                    Log.TraceLog(ex);
                }
            }
        }

        /// <summary>
        /// Stops, disposes and detaches the controller. Clearing the reference makes a repeated
        /// stop a no-op and lets a later VideoServerStart create a fresh controller.
        /// </summary>
        internal static void VideoServerStop()
        {
            var server = TORBERIAServiceConfigFile.Instance().VideoAccessTokens.SingleOrDefault();
            if(server != null 
                && server.Controller != null)
            {
                server.Controller.Stop();
                server.Controller.Dispose();
                server.Controller = null;
            }
        }


        /// <summary>
        /// 서비스 종료
        /// </summary>
        public static void ServiceStop()
        {
            Log.TraceLog("ServiceStop Enter");
            LicenseClientCS.LicenseClientHandler.Stop();
            VideoServerStop();
            ServiceControl.FirewallDelete();
            // Lets the accept loop end once the listener is disposed below; ServiceStartUp makes a
            // new token source for the next start.
            cancellationTokenSource.Cancel();
            // Result blocks until each start task has finished; a task that faulted rethrows its
            // error here as an AggregateException.
            foreach (var t in taskList)
            {
                if (t.Result != null)
                {
                    t.Result.Dispose();
                }
            }
            Log.TraceLog("ServiceStop leave");
        }


        /// <summary>
        /// Chains three stages: a task that creates and starts the listener, a continuation that
        /// runs the accept loop until cancellation, and a last continuation that aborts and closes
        /// the listener. The returned task yields the first stage's listener for ServiceStop to
        /// dispose. After that disposal the pending wait ends and the loop sees the already
        /// cancelled token.
        /// </summary>
        private static Task<IDisposable> ListenerTask()
        {
            Log.TraceLog("Service Start port={0}",TORBERIAServiceConfigFile.Instance().ServicePort);
            Task<HttpListener> taskListener = Task<HttpListener>.Run(() =>
            {
                string configUrl = string.Format("http://+:{0}/Config/", TORBERIAServiceConfigFile.Instance().ServicePort);
                string triggerUrl = string.Format("http://+:{0}/Trigger/", TORBERIAServiceConfigFile.Instance().ServicePort);
                HttpListener listener = new HttpListener();
                try
                {
                    listener.Prefixes.Add(configUrl);
                    listener.Prefixes.Add(triggerUrl);

                    listener.Start();
                }
                catch (Exception e)
                {
                    // A failed add or start is aborted and closed, and null is returned, which the
                    // accept stage turns into a traced exception.
                    listener.Abort();
                    listener.Close();
                    listener = null;
                    Log.TraceLog(e);
                }
                return listener;
            }, cancellationToken);

            taskListener.ContinueWith((antecedent) =>
            {
                var httpListener = antecedent.Result;
                try
                {
                    if (httpListener == null)
                    {
                        throw new Exception("HttpListener not ready");
                    }

                    // Accepts are sequential: each BeginGetContext is waited on before the next is
                    // issued, and cancellation is checked only between accepts.
                    while (!(cancellationToken.IsCancellationRequested))
                    {
                        IAsyncResult result = httpListener.BeginGetContext(ServiceListenerCallback, httpListener);
                        result.AsyncWaitHandle.WaitOne();
                    }
                }
                catch (Exception e)
                {
                    Log.TraceLog(e);
                }
                // Reached after both cancellation and an error, so FirewallDelete runs whenever
                // the loop ends.
                ServiceControl.FirewallDelete();
                return httpListener;
            }, cancellationToken)
            .ContinueWith((antecedent) =>
            {
                //리스너 종료
                var httpListener = antecedent.Result;
                // A null listener from a failed start is skipped; a live one is aborted before
                // closing.
                if (httpListener != null)
                {
                    if (httpListener.IsListening)
                    {
                        httpListener.Abort();
                    }
                    httpListener.Close();
                }
            });

            // Blocks a pool thread until the start stage finishes and exposes its listener as the
            // IDisposable; a null listener gives a null result, which ServiceStop skips.
            return Task.Run<IDisposable>(() =>
            {
                return taskListener.Result;
            });
        }

        private static void ServiceListenerCallback(IAsyncResult result)
        {
            // Runs when each BeginGetContext completes; the listener arrives through AsyncState as
            // passed by the accept loop.
            var listener = (HttpListener)result.AsyncState;

            // EndGetContext throws if the listener has been closed; the exception is traced here,
            // as the callback thread has no handler.
            HttpListenerContext context;
            try
            {
                context = listener.EndGetContext(result);
            }
            catch (Exception e)
            {
                Log.TraceLog(e);
                return;
            }

            // A successful accept goes to the process manager's Add; the accept loop then issues
            // the next BeginGetContext.
            TORBERIAManageProcess.Instance().Add(context);
        }





        #region 서비스 이벤트
        protected override void Dispose(bool disposing)
        {
            // Designer components are disposed only on an explicit Dispose, not from a finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion



        #region 컴포넌트 디자인 변수


        /// <summary> 
        /// 필수 디자이너 변수입니다.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 디자이너 지원에 필요한 메서드입니다. 
        /// 이 메서드의 내용을 코드 편집기로 수정하지 마십시오.
        /// </summary>
        private void InitializeComponent()
        {
            this.ServiceName = "WaveTorberiaService";
        }

        #endregion
    }

    class DumyDispose : IDisposable
    {
        public void Dispose()
        {
        }
    }

}
