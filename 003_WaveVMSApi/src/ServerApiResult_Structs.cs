using System;

namespace WaveVMSApi
{
    /// <summary>
    /// A generic event of api/createEvent. timestamp is "yyyy-MM-ddTHH:mm:ssZ"; metadata is the
    /// JSON text {"cameraRefs":["&lt;camera id&gt;"]}.
    /// </summary>
    public class CreateEventRequest
    {
        public String timestamp { get; set; }
        public String caption { get; set; }
        public String description { get; set; }
        public String metadata { get; set; }
        public String state { get; set; }
    }

    /// <summary>
    /// Presets of api/ptz?command=GetPresetsPtzCommand, nested in "reply".
    /// </summary>
    public class GetPresetsPtzResult : IWaveResult
    {
        public GetPresetsPtzResult()
        {
            Error = 0;
            ErrorMessage = "OK";
        }

        public Int32 Error { get; set; }
        public String ErrorMessage { get; set; }
        public String Server { get; set; }
        public GetPresetsPtzResponse Response { get; set; }
    }

    public class GetPresetsPtzResponse
    {
        public PtzPresetInfo[] reply { get; set; }
    }

    /// <summary>
    /// Cameras of ec2/getCamerasEx.
    /// </summary>
    public class getCamerasExResult : IWaveResult
    {
        public getCamerasExResult()
        {
            Error = 0;
            ErrorMessage = "OK";
        }

        public Int32 Error { get; set; }
        public String ErrorMessage { get; set; }
        public String Server { get; set; }
        public getCamerasExDto[] Cameras { get; set; }
    }

    public class getCamerasExDto
    {
        public String id { get; set; }
        public Boolean scheduleEnabled { get; set; }
    }
}
