/*
 * Holds a device record with every field kept as a plain String, including the fields that
 * DeviceRecordDto types as Boolean or as nested objects. Group, credentials, schedule and the like
 * therefore carry text here, not structured data.
 */
using System;

namespace WaveVMSApi
{
    public class DeviceRecordData
    {
        public String physicalId { get; set; }
        public String url { get; set; }
        public String typeId { get; set; }
        public String name { get; set; }
        public String mac { get; set; }
        public String serverId { get; set; }
        public String isManuallyAdded { get; set; }
        public String group { get; set; }
        public String credentials { get; set; }
        public String parameters { get; set; }
        public String logicalId { get; set; }
        public String options { get; set; }
        public String schedule { get; set; }
        public String motion { get; set; }
        public String status { get; set; }
        public String isLicenseUsed { get; set; }
        public String backupQuality { get; set; }
    }
}
