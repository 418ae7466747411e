using System.Collections.Generic;
using schema.selbevia.com._2008.TORBERIASchema;

namespace WaveTorberiaService
{
    /// <summary>
    /// One configured video server at run time: its access from the settings file, what the
    /// server reported about itself and its cameras, and the controller that watches it.
    /// </summary>
    public class VideoServerAccess
    {
        public string hostname { get; set; }
        public int port { get; set; }
        public string username { get; set; }
        public string password { get; set; }

        public string systemname { get; set; }
        /// <summary>
        /// The server's version as "a.b.c.d".
        /// </summary>
        public string Version { get; set; }
        public tVideoServer SystemInfo { get; set; }
        public List<cameraDesc> Cameras { get; } = new List<cameraDesc>();

        public WaveServerController Controller { get; set; }

        /// <summary>
        /// Follows Version as VideoServerGet decides: major version 4 takes "Basic", any other
        /// "Bearer".
        /// </summary>
        public string AuthType
        {
            get { return Version?.Split('.')[0] == "4" ? "Basic" : "Bearer"; }
        }
    }

    public class VideoSererAccessCollection : List<VideoServerAccess>
    {
    }
}
