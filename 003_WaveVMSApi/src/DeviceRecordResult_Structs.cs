/*
 * Wraps a single device record reply in the shared IWaveResult shape, with the record under
 * Response. The constructor presets Error to 0 and ErrorMessage to "OK", so a result reads as
 * successful until a caller overwrites them. The nested settings in DeviceRecordResponseData are
 * typed as Object, so they keep whatever form they were set with, not the typed classes of
 * DeviceRecordDto.
 */
using System;

namespace WaveVMSApi
{
    public class DeviceRecordResult : IWaveResult
    {
        public DeviceRecordResult()
        {
            Error = 0;
            ErrorMessage = "OK";
        }

        public Int32 Error { get; set; }
        public String ErrorMessage { get; set; }
        public String Server { get; set; }
        public DeviceRecordResponseData Response { get; set; } //data will be nested in field "result", which is a object.    
    }

    public class DeviceRecordResponseData
    {
        public String id { get; set; }
        public String physicalId { get; set; } // serial number
        public String url { get; set; }
        public String typeId { get; set; }
        public String name { get; set; }
        public String mac { get; set; }
        public String serverId { get; set; }
        public Boolean isManuallyAdded { get; set; }
        public String vendor { get; set; }
        public String model { get; set; }
        /// <summary>
        /// Object rather than DeviceRecordGroup, so reading a group id or name needs a cast to
        /// whatever type the value actually holds.
        /// </summary>
        public Object group { get; set; }
        public Object credentials { get; set; }
        public Object parameters { get; set; }
        public String logicalId { get; set; }
        public Object options { get; set; }
        public Object schedule { get; set; }
        public Object motion { get; set; }
        public String status { get; set; }  // "Online" / "Offline"
        public Boolean isLicenseUsed { get; set; }
        public String backupQuality { get; set; }
        public String capabilities { get; set; } // enum textstring with "," as spacer
    }
}
