/*
 * Shapes for reading a PTZ tour and activating a preset. A tour result starts as success and holds
 * one tour, and each of the tour's spots names a preset, a stay time and a speed.
 */
using Newtonsoft.Json;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Web;
using System.Xml.Serialization;

namespace WaveVMSApi
{
    public class PTZGetTourResult : IWaveResult
    {
        public PTZGetTourResult()
        {
            this.Error = 0;
            this.ErrorMessage = "OK";
        }

        public int Error { get; set; }
        public string ErrorMessage { get; set; }

        public string Server { get; set; }
        public PTZTourDto Response { get; set; }

    }

    public class PTZTourDto
    {
        public string id { get; set; }
        public string name { get; set; }
        public PTZTourSpotDto[] spots { get; set; }
    }

    public class PTZTourSpotDto
    {
        public string presetId { get; set; }
        public int stayTimeMs { get; set; }
        public float speed { get; set; }
    }

    /// <summary>
    /// Internal, so only code in this assembly can build it, and the request body carries just a
    /// speed.
    /// </summary>
    internal class PTZPresetActivateRequestDto
    {
        public float speed { get; set; }
    }
}
