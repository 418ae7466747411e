/*
 * Models a device record as a typed object graph. DeviceRecordDto holds scalar fields directly and
 * hands grouping, login, parameters, options, recording schedule and motion settings to small
 * nested classes. The schedule in turn holds an array of DeviceRecordTask entries. The classes
 * hold no logic or defaults, so any reference member stays null until it is set.
 */
using System;

namespace WaveVMSApi
{
    public class DeviceRecordDto
    {
        public String physicalId { get; set; } // = serial number
        public String url { get; set; }
        public String typeId { get; set; }
        public String name { get; set; }
        public String mac { get; set; } // = mac adress
        public String serverId { get; set; }
        /// <summary>
        /// Boolean here, whereas DeviceRecordData keeps the same field as a String; isLicenseUsed
        /// differs in the same way.
        /// </summary>
        public Boolean isManuallyAdded { get; set; }
        public DeviceRecordGroup group { get; set; }
        public DeviceRecordCredentials credentials { get; set; }
        public DeviceRecordParameters parameters { get; set; }
        public String logicalId { get; set; } 
        public DeviceRecordOptions options { get; set; }
        public DeviceRecordSchedule schedule { get; set; }
        public DeviceRecordMotion motion { get; set; }
        public String status { get; set; }
        public Boolean isLicenseUsed { get; set; }
        /// <summary>
        /// backupQuality also appears on DeviceRecordOptions; the two are separate properties and
        /// nothing here keeps them in step.
        /// </summary>
        public String backupQuality { get; set; }
    }

    public class DeviceRecordGroup
    {
        public String id { get; set; }
        public String name { get; set; }
    }

    public class DeviceRecordCredentials
    {
        public String user { get; set; }
        public String password { get; set; }
    }

    /// <summary>
    /// Has no properties, so an instance cannot hold any parameter values.
    /// </summary>
    public class DeviceRecordParameters
    {
    }
    public class DeviceRecordOptions
    {
        public Boolean isControlEnabled { get; set; }
        public Boolean isAudioEnabled { get; set; }
        public Boolean isDualStreamingDisabled { get; set; }
        //WARNING!!! This depends on isDualStreamingDisabled!! If its enabled we get error codes!
        public String dewarpingParams { get; set; }
        public String preferredServerId { get; set; }
        public String failoverPriority { get; set; }
        public String backupQuality { get; set; }
        public String backupContentType { get; set; }
        public String backupPolicy { get; set; }
    }

    public class DeviceRecordSchedule
    {
        public Boolean isEnabled { get; set; }
        /// <summary>
        /// Each task is one entry of the recording schedule; the array is null until assigned, not
        /// empty.
        /// </summary>
        public DeviceRecordTask[] tasks{ get; set; }
        public Int32 minArchivePeriodS { get; set; }
        public Int32 maxArchivePeriodS { get; set; }
    }

    public class DeviceRecordTask
    {
        public Int32 startTime { get; set; }
        public Int32 endTime { get; set; }
        public String recordingType { get; set; }
        public Int32 dayOfWeek { get; set; }
        public String streamQuality { get; set; }
        public Int32 fps { get; set; }
        public Int32 bitrateKbps { get; set; }
        public String metadataTypes { get; set; }
    }

    public class DeviceRecordMotion
    {
        public String type { get; set; }
        public String mask { get; set; }
        public Int32 recordBeforeS { get; set; }
        public Int32 recordAfterS { get; set; }
    }
}
