using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using schema.selbevia.com._2008.TORBERIASchema;
using Utility.Debug;

namespace WaveTorberiaService
{
    /// <summary>
    /// Forwards the camera events of every WaveServerController to each NetBox in
    /// TORBERIAServiceConfigFile.NetBoxs: a queue that VideoServerEventRaise fills and a worker,
    /// started by Start(), that sends each event through s2ncEventProxy.
    /// </summary>
    class VideoServerEventHandler : IDisposable
    {
        static VideoServerEventHandler instance = new VideoServerEventHandler();

        readonly BlockingCollection<VideoServerEventArgs> queue = new BlockingCollection<VideoServerEventArgs>();
        CancellationTokenSource cancellation;
        Task worker;

        public static VideoServerEventHandler Instance()
        {
            return instance;
        }

        /// <summary>
        /// Starts the worker and returns at once with this handler, whose Dispose stops it.
        /// </summary>
        public Task<IDisposable> Start()
        {
            cancellation = new CancellationTokenSource();
            CancellationToken token = cancellation.Token;
            worker = Task.Factory.StartNew(() => Run(token), TaskCreationOptions.LongRunning);
            return Task.FromResult<IDisposable>(this);
        }

        /// <summary>
        /// Stops the worker once the event it is sending, if any, has gone out.
        /// </summary>
        public void Dispose()
        {
            cancellation.Cancel();
            worker.Wait();
        }

        /// <summary>
        /// The handler of WaveServerController.VideoServerEvent: queues the event and returns.
        /// </summary>
        public void VideoServerEventRaise(object sender, VideoServerEventArgs e)
        {
            queue.Add(e);
        }

        private void Run(CancellationToken token)
        {
            try
            {
                foreach (VideoServerEventArgs e in queue.GetConsumingEnumerable(token))
                {
                    Send(e);
                }
            }
            catch (OperationCanceledException)
            {
            }
        }

        /// <summary>
        /// Motion goes out as ReportMotionEvent, every other reason as ReportEvent. Each NetBox
        /// has its own failure handling, so one that fails or does not answer (the proxy gives
        /// up after its ConnectionTimeout) does not keep the event from the others.
        /// </summary>
        private void Send(VideoServerEventArgs e)
        {
            foreach (NetboxServer netbox in TORBERIAServiceConfigFile.Instance().NetBoxs.ToArray())
            {
                try
                {
                    // NetboxServer keeps no account for the event service, and the proxy sends none.
                    var proxy = new s2ncEventProxy(netbox.EventServiceAddress, "", "");
                    Action<DateTime, TORBERIAEventReasonCode, string, string, string, string, string, string, DateTime, DateTime> report =
                        e.reasoncode == TORBERIAEventReasonCode.motion ? proxy.ReportMotionEvent : proxy.ReportEvent;
                    report(e.timestamp, e.reasoncode, e.messagetext, e.serveraddr, e.systemname, e.cameraid, e.cameraname, e.recordingid, e.recordingstart, e.recordingstop);
                }
                catch (Exception ex)
                {
                    Log.TraceLog("{0} ReportEvent Error:", netbox.EventServiceAddress);
                    Log.TraceLog(ex);
                }
            }
        }
    }
}
