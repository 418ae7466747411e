using System;
using schema.selbevia.com._2008.TORBERIASchema;

namespace WaveTorberiaService
{
    /// <summary>
    /// One camera event of a video server, as WaveServerController raises it: the fields that
    /// s2ncEventProxy.ReportEvent and ReportMotionEvent send to NetBox.
    /// </summary>
    public class VideoServerEventArgs : EventArgs
    {
        public DateTime timestamp { get; set; }
        public TORBERIAEventReasonCode reasoncode { get; set; }
        public string messagetext { get; set; }
        public string serveraddr { get; set; }
        public string systemname { get; set; }
        public string cameraid { get; set; }
        public string cameraname { get; set; }
        public string recordingid { get; set; }
        public DateTime recordingstart { get; set; }
        public DateTime recordingstop { get; set; }
    }
}
