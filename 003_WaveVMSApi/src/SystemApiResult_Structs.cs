/*
 * Request and reply shapes for the ec2 system calls: event rules, events, recorded time periods,
 * settings, the transaction bus and the full system info. Each ...Result class carries the
 * IWaveResult status fields, starts out as a success and keeps the decoded body in Response. The
 * client methods fill Response by passing SendAsync a callback that runs Utility.FromJson, which
 * is Json.NET. The event and recorded-period replies nest one level deeper: their body has its own
 * error, errorString and reply list.
 */
using System;
using System.Collections.Generic;

namespace WaveVMSApi
{
    /// <summary>
    /// Rules of ec2/getEventRules.
    /// </summary>
    public class getEventRulesResult : IWaveResult
    {
        /// <summary>
        /// A result that nothing marks as failed reads as a success: Error 0 and "OK".
        /// </summary>
        public getEventRulesResult()
        {
            Error = 0;
            ErrorMessage = "OK";
        }

        public Int32 Error { get; set; }
        public String ErrorMessage { get; set; }
        public String Server { get; set; }
        public getEventRuleDto[] Response { get; set; }
    }

    /// <summary>
    /// One stored event rule, in the fields saveEventRule sends.
    /// </summary>
    public class getEventRuleDto : SaveEventRuleRequest
    {
    }

    /// <summary>
    /// Body of ec2/saveEventRule. eventCondition and actionParams are JSON texts.
    /// </summary>
    public class SaveEventRuleRequest
    {
        /// <summary>
        /// getEventRuleDto derives from this class, so a rule read through getEventRules has the
        /// same fields that saveEventRule takes.
        /// </summary>
        public String id { get; set; }
        public Boolean system { get; set; }
        public String eventType { get; set; }
        public String eventState { get; set; }
        public ICollection<String> eventResourceIds { get; set; }
        /// <summary>
        /// Because this member is a string, the caller serializes the condition itself, for example
        /// with Utility.ToJson. The body then carries it as a quoted JSON string, not as a nested
        /// object.
        /// </summary>
        public String eventCondition { get; set; }
        public Boolean disabled { get; set; }
        public String comment { get; set; }
        public Int32 aggregationPeriod { get; set; }
        public String actionType { get; set; }
        public List<String> actionResourceIds { get; set; }
        public String actionParams { get; set; }
    }

    /// <summary>
    /// Events of ec2/getEvents. The reply's own error and errorString become Error and
    /// ErrorMessage.
    /// </summary>
    public class getEventsEC2Result : IWaveResult
    {
        public getEventsEC2Result()
        {
            Error = 0;
            ErrorMessage = "OK";
        }

        public Int32 Error { get; set; }
        public String ErrorMessage { get; set; }
        public String Server { get; set; }
        public getEventsEC2Response Response { get; set; }
    }

    public class getEventsEC2Response
    {
        public Int32 error { get; set; }
        public String errorString { get; set; }
        /// <summary>
        /// The events sit under reply, so they are reached as Response.reply, beside the body's own
        /// status fields.
        /// </summary>
        public getEventsEC2Event[] reply { get; set; }
    }

    public class getEventsEC2Event
    {
        public getEventsEC2EventParams eventParams { get; set; }
        public String businessRuleId { get; set; }
        public Int32 aggregationCount { get; set; }
    }

    /// <summary>
    /// eventResourceId is the camera or server the event happened on.
    /// </summary>
    public class getEventsEC2EventParams
    {
        public String eventType { get; set; }
        /// <summary>
        /// Int64 because a timestamp at this fine a resolution outgrows Int32, whose largest value
        /// is 2,147,483,647.
        /// </summary>
        public Int64 eventTimestampUsec { get; set; }
        public String eventResourceId { get; set; }
        public String caption { get; set; }
        public String description { get; set; }
    }

    /// <summary>
    /// Filters of ec2/getEvents; a null member is left out of the query.
    /// </summary>
    public class getEventsEC2Request
    {
        /// <summary>
        /// format is the only non-nullable filter, so it is always sent. The constructor sets it to
        /// json, and every other member starts null.
        /// </summary>
        public getEventsEC2Request()
        {
            format = enumResponseFormat.json;
        }

        /// <summary>
        /// Nullable, so an unset bound stays distinguishable from DateTime.MinValue and can be
        /// omitted.
        /// </summary>
        public DateTime? dtFrom { get; set; }
        public DateTime? dtTo { get; set; }
        public enumResponseFormat format { get; set; }
        public enumgetEventSortOrder? sortOrder { get; set; }
        public Int32? limit { get; set; }
        public Boolean? local { get; set; }
        public Boolean? extraFormatting { get; set; }
        public String cameraId { get; set; }
        public enumEventType? event_type { get; set; }
        public enumEventActionType? action_type { get; set; }
        public String brule_id { get; set; }
        public Boolean? eventsOnly { get; set; }
    }

    /// <summary>
    /// Recorded periods of ec2/recordedTimePeriods, with the reply's own error fields.
    /// </summary>
    public class getRecordedTimePeriodsResult : IWaveResult
    {
        public getRecordedTimePeriodsResult()
        {
            Error = 0;
            ErrorMessage = "OK";
        }

        public Int32 Error { get; set; }
        public String ErrorMessage { get; set; }
        public String Server { get; set; }
        public getRecordedTimePeriodsResponse Response { get; set; }
    }

    public class getRecordedTimePeriodsResponse
    {
        public Int32 error { get; set; }
        public String errorString { get; set; }
        public getRecordedTimePeriod[] reply { get; set; }
    }

    public class getRecordedTimePeriod
    {
        /// <summary>
        /// Int64: a millisecond time of the size Utility.LocalDateTimeToUtcMs returns has 13
        /// digits, far past Int32's limit.
        /// </summary>
        public Int64 startTimeMs { get; set; }
        public Int64 durationMs { get; set; }
    }

    /// <summary>
    /// System settings of ec2/getSettings.
    /// </summary>
    public class getSettingsResult : IWaveResult
    {
        public getSettingsResult()
        {
            Error = 0;
            ErrorMessage = "OK";
        }

        public Int32 Error { get; set; }
        public String ErrorMessage { get; set; }
        public String Server { get; set; }
        public getSettingDto[] Response { get; set; }
    }

    public class getSettingDto
    {
        public String name { get; set; }
        /// <summary>
        /// Every setting arrives as text whatever its kind, so the caller parses numbers or flags
        /// itself.
        /// </summary>
        public String value { get; set; }
    }

    /// <summary>
    /// Result of ec2/transactionBus.
    /// </summary>
    public class getTransactionBusResult : IWaveResult
    {
        public getTransactionBusResult()
        {
            Error = 0;
            ErrorMessage = "OK";
        }

        public Int32 Error { get; set; }
        public String ErrorMessage { get; set; }
        /// <summary>
        /// Unlike the other results, this one has no Response member, so a reply body has nowhere
        /// to be kept.
        /// </summary>
        public String Server { get; set; }
    }

    /// <summary>
    /// Everything ec2/getFullInfo tells of the system.
    /// </summary>
    public class getFullInfoResult : IWaveResult
    {
        public getFullInfoResult()
        {
            Error = 0;
            ErrorMessage = "OK";
        }

        public Int32 Error { get; set; }
        public String ErrorMessage { get; set; }
        public String Server { get; set; }
        public getFullInfoResponse Response { get; set; }
    }

    public class getFullInfoResponse
    {
        public GetLicensesData[] licenses { get; set; }
        public getFullInfoServer[] servers { get; set; }
        /// <summary>
        /// Each entry names its camera by cameraId. resStatusList and allProperties refer to
        /// resources by id, so they join to these entries through that value.
        /// </summary>
        public getFullInfoCamerauserattributeslist[] cameraUserAttributesList { get; set; }
        public getFullInfoResstatuslist[] resStatusList { get; set; }
        public getFullInfoAllproperty[] allProperties { get; set; }
    }

    public class getFullInfoServer
    {
        public String id { get; set; }
        public String name { get; set; }
        public String version { get; set; }
    }

    public class getFullInfoCamerauserattributeslist
    {
        public String cameraId { get; set; }
        public String cameraName { get; set; }
        public Boolean licenseUsed { get; set; }
        public Int32 recordBeforeMotionSec { get; set; }
    }

    /// <summary>
    /// Status of a resource: "Online", "Recording", "Offline" or another failure.
    /// </summary>
    public class getFullInfoResstatuslist
    {
        public String id { get; set; }
        /// <summary>
        /// The status stays a string, so a value outside the usual set still deserializes rather
        /// than failing.
        /// </summary>
        public String status { get; set; }
    }

    /// <summary>
    /// One property of a resource; value is the property's text ("7" for ptzCapabilities, a
    /// JSON object for presetMapping).
    /// </summary>
    public class getFullInfoAllproperty
    {
        public String resourceId { get; set; }
        public String name { get; set; }
        /// <summary>
        /// A structured value such as presetMapping stays a JSON string here and needs a second
        /// Utility.FromJson call to be read as an object.
        /// </summary>
        public String value { get; set; }
    }
}
