/*
 * Holds system-wide replies in two IWaveResult wrappers that start with Error 0 and ErrorMessage
 * "OK". GetSystemInfoResult carries the system name, version and member servers and devices.
 * GetReadSystemSettingResult carries a GetReadSystemSettingResponse.
 */
using System;

namespace WaveVMSApi
{
    public class GetSystemInfoResult : IWaveResult
    {
        public GetSystemInfoResult()
        {
            Error = 0;
            ErrorMessage = "OK";
        }

        public Int32 Error { get; set; }
        public String ErrorMessage { get; set; }
        public String Server { get; set; }
        public GetSystemInfoResponse Response { get; set; }
    }

    public class GetSystemInfoResponse
    {
        public String cloudHost { get; set; }
        public String customization { get; set; }
        /// <summary>
        /// devices and servers are plain string arrays, not full records like
        /// DeviceRecordResponseData.
        /// </summary>
        public String[] devices { get; set; }
        public String localId { get; set; }
        public String name { get; set; }
        public Int32 protoVersion { get; set; }
        public String[] servers { get; set; }
        public Int64 synchronizedTimeMs { get; set; }
        public String version { get; set; }
    }

    public class GetReadSystemSettingResult : IWaveResult
    {
        public GetReadSystemSettingResult()
        {
            Error = 0;
            ErrorMessage = "OK";
        }

        public Int32 Error { get; set; }
        public String ErrorMessage { get; set; }
        public String Server { get; set; }
        public GetReadSystemSettingResponse Response { get; set; }
    }
}
