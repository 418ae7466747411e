/*
 * Two wrappers for PTZ preset replies share the IWaveResult fields and start with Error 0 and
 * ErrorMessage "OK". PTZGetPresetsResult holds an array of PtzPresetInfo under Response, and
 * PTZGetPresetResult holds a single PtzPresetInfo.
 */
using System;

namespace WaveVMSApi
{
    public class PTZGetPresetsResult : IWaveResult
    {
        public PTZGetPresetsResult()
        {
            Error = 0;
            ErrorMessage = "OK";
        }

        public Int32 Error { get; set; }
        public String ErrorMessage { get; set; }
        public String Server { get; set; }
        public PtzPresetInfo[] Response { get; set; }
    }

    public class PTZGetPresetResult : IWaveResult
    {
        public PTZGetPresetResult()
        {
            Error = 0;
            ErrorMessage = "OK";
        }

        public Int32 Error { get; set; }
        public String ErrorMessage { get; set; }
        public String Server { get; set; }
        public PtzPresetInfo Response { get; set; }
    }
}
