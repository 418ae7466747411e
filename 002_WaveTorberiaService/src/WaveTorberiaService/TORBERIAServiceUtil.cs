using System.Collections.Generic;
using schema.selbevia.com._2008.TORBERIASchema;

namespace WaveTorberiaService
{
    static class TORBERIAServiceUtil
    {
        /// <summary>
        /// The cameras of a video server as VideoServerAccess.Cameras holds them; none when the
        /// server reported no camera list.
        /// </summary>
        public static IEnumerable<cameraDesc> Get(cameraDesc[] cameras)
        {
            return cameras ?? new cameraDesc[0];
        }
    }
}
