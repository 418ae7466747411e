using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using schema.selbevia.com._2008.TORBERIASchema;
using Utility.Debug;
using WaveVMSApi;

namespace WaveTorberiaService
{
    /// <summary>
    /// Watches one video server. Every PollInterval it reads the server and its cameras again with
    /// VideoServerGet, raises VideoServerEvent for each camera whose state changed since the last
    /// poll (online, offline, failure) and for each motion event the server logged since then, and
    /// keeps the server's SystemInfo and Cameras current.
    /// </summary>
    public class WaveServerController : IDisposable
    {
        /// <summary>
        /// Milliseconds between the end of one poll and the start of the next.
        /// </summary>
        internal static int PollInterval = 5000;

        /// <summary>
        /// The camera states that NetBox hears of; Disabled and NotConnected raise no event.
        /// </summary>
        static readonly Dictionary<CameraState, TORBERIAEventReasonCode> stateReasons = new Dictionary<CameraState, TORBERIAEventReasonCode>
        {
            { CameraState.Online, TORBERIAEventReasonCode.online },
            { CameraState.Enabled, TORBERIAEventReasonCode.offline },
            { CameraState.Failed, TORBERIAEventReasonCode.failure },
        };

        readonly VideoServerAccess server;
        readonly object pollLock = new object();
        Timer timer;
        /// <summary>
        /// Motion events from this time on are new: the start, then just after the last one seen.
        /// </summary>
        DateTime motionFrom;

        public event EventHandler<VideoServerEventArgs> VideoServerEvent;

        public WaveServerController(VideoServerAccess server)
        {
            this.server = server;
        }

        /// <summary>
        /// Returns at once; the first poll follows after PollInterval, against the cameras the
        /// server holds now.
        /// </summary>
        public void Start()
        {
            lock (pollLock)
            {
                motionFrom = DateTime.Now;
                timer = new Timer(state => Poll(), null, PollInterval, Timeout.Infinite);
            }
        }

        /// <summary>
        /// Waits for a poll in progress, so no event is raised once it returns.
        /// </summary>
        public void Stop()
        {
            lock (pollLock)
            {
                timer?.Dispose();
                timer = null;
            }
        }

        public void Dispose()
        {
            Stop();
        }

        private void Poll()
        {
            lock (pollLock)
            {
                if (timer == null)
                {
                    return;
                }
                try
                {
                    PollCameras();
                    PollMotion();
                }
                catch (Exception ex)
                {
                    Log.TraceLog("{0}:{1} poll Error:", server.hostname, server.port);
                    Log.TraceLog(ex);
                }
                timer.Change(PollInterval, Timeout.Infinite);
            }
        }

        private void PollCameras()
        {
            var serverInfo = TORBERIAWaveHelper.VideoServerGet(server.hostname, server.port, server.username, server.password);
            if (serverInfo == null)
            {
                return;
            }
            server.systemname = serverInfo.systemname;
            server.Version = serverInfo.serverversion;
            server.SystemInfo = serverInfo;

            var cameras = TORBERIAServiceUtil.Get(serverInfo.cameras).ToList();
            foreach (cameraDesc camera in cameras)
            {
                cameraDesc last = server.Cameras.FirstOrDefault(x => x.cameraid == camera.cameraid);
                TORBERIAEventReasonCode reasoncode;
                if (last != null && last.state != camera.state && stateReasons.TryGetValue(camera.state, out reasoncode))
                {
                    Raise(DateTime.Now, reasoncode, camera.cameraname + " " + reasoncode, camera.cameraid, camera.cameraname);
                }
            }
            server.Cameras.Clear();
            server.Cameras.AddRange(cameras);
        }

        private void PollMotion()
        {
            var client = new WaveSystemApiClient(server.hostname + ":" + server.port, server.username, server.password, server.AuthType);
            var res = client.getEvents(motionFrom, eventType: enumEventType.cameraMotionEvent);
            if (res.Error != 0 || res.Response == null || res.Response.reply == null)
            {
                Log.TraceLog("getEvents() " + res.ErrorMessage);
                return;
            }
            foreach (getEventsEC2Event motion in res.Response.reply)
            {
                // The server gives microseconds since 1970 UTC and camera ids as "{guid}".
                DateTime timestamp = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddTicks(motion.eventParams.eventTimestampUsec * 10).ToLocalTime();
                if (timestamp >= motionFrom)
                {
                    motionFrom = timestamp.AddMilliseconds(1);
                }
                string cameraid = motion.eventParams.eventResourceId.TrimBrackets();
                Raise(timestamp, TORBERIAEventReasonCode.motion, motion.eventParams.description, cameraid, server.Cameras.FirstOrDefault(x => x.cameraid == cameraid)?.cameraname);
            }
        }

        private void Raise(DateTime timestamp, TORBERIAEventReasonCode reasoncode, string messagetext, string cameraid, string cameraname)
        {
            VideoServerEvent?.Invoke(this, new VideoServerEventArgs
            {
                timestamp = timestamp,
                reasoncode = reasoncode,
                messagetext = messagetext,
                serveraddr = server.SystemInfo?.serveraddr,
                systemname = server.SystemInfo?.systemname,
                cameraid = cameraid,
                cameraname = cameraname,
            });
        }
    }
}
