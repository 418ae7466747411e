using System;

namespace WaveVMSApi
{
    /// <summary>
    /// Result of a call whose reply carries nothing but its status.
    /// </summary>
    public class WaveResult : IWaveResult
    {
        public WaveResult()
        {
            Error = 0;
            ErrorMessage = "OK";
        }

        public Int32 Error { get; set; }
        public String ErrorMessage { get; set; }
        public String Server { get; set; }
    }

    /// <summary>
    /// Result whose Response is the raw reply body.
    /// </summary>
    public class WaveStringResult : IWaveResult
    {
        public WaveStringResult()
        {
            Error = 0;
            ErrorMessage = "OK";
        }

        public Int32 Error { get; set; }
        public String ErrorMessage { get; set; }
        public String Server { get; set; }
        public String Response { get; set; }
    }
}
