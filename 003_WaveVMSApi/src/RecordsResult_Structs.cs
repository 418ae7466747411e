/*
 * Plain property classes that give JSON payloads a typed shape: object-type descriptors with their
 * attributes and engine scopes, plugin and engine descriptors, storages, bookmarks, and device
 * records with their nested settings. They carry no logic and no serialization attributes, so a
 * serializer binds them purely by property name. With Newtonsoft.Json, which is imported here,
 * that matching is case-insensitive by default and keys with no matching property are skipped.
 * Names with a leading underscore, such as _base, _format and _keepDefault, bind only to keys
 * spelled with that underscore. The three result classes pair such data with Error, ErrorMessage
 * and Server, and each starts out reading as success until a caller overwrites those fields.
 */
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Net.Http.Headers;

namespace WaveVMSApi
{
    /// <summary>
    /// Descriptor for one object type: an id, a display name, an icon string, the typed attributes
    /// it can carry, and the engines it belongs to. Every field stays null when its key is absent.
    /// </summary>
    public class NxBoschSmoke
    {
        /// <summary>
        /// Each entry declares one attribute's name, type, unit and subtype. A null array means the
        /// payload had no attributes key, while an empty array means the key was present but listed
        /// nothing.
        /// </summary>
        public Attribute31[] attributes { get; set; }
        public string icon { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        /// <summary>
        /// Each element holds one engineId, so a caller reads membership by comparing those ids.
        /// </summary>
        public Scope157[] scopes { get; set; }
    }

    public class Attribute31
    {
        public string name { get; set; }
        public string type { get; set; }
        public string unit { get; set; }
        public string subtype { get; set; }
    }

    /// <summary>
    /// Holds a single engineId. The many ScopeNNN classes in this file share this exact shape but
    /// are distinct types, so an array of one cannot be assigned to a property typed with another.
    /// </summary>
    public class Scope157
    {
        public string engineId { get; set; }
    }

    public class NxBoschTruck
    {
        public Attribute32[] attributes { get; set; }
        /// <summary>
        /// _base fills only from a key spelled with the leading underscore; a key named base
        /// without it is skipped.
        /// </summary>
        public string _base { get; set; }
        /// <summary>
        /// flags stays a raw string, and nothing here splits or parses it.
        /// </summary>
        public string flags { get; set; }
        public string id { get; set; }
        public Scope158[] scopes { get; set; }
    }

    public class Attribute32
    {
        public string name { get; set; }
        public string subtype { get; set; }
        public string type { get; set; }
    }

    public class Scope158
    {
        public string engineId { get; set; }
    }



    public class NxBoschVehicle
    {
        public Attribute33[] attributes { get; set; }
        public string _base { get; set; }
        public string flags { get; set; }
        public string id { get; set; }
        public Scope159[] scopes { get; set; }
    }

    public class Attribute33
    {
        public string name { get; set; }
        public string subtype { get; set; }
        public string type { get; set; }
    }

    public class Scope159
    {
        public string engineId { get; set; }
    }



    /// <summary>
    /// Object type whose attributes carry numeric bounds in addition to a name and a type.
    /// </summary>
    public class NxBoschAttrGeo
    {
        public Attribute34[] attributes { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public Scope160[] scopes { get; set; }
    }

    public class Attribute34
    {
        /// <summary>
        /// minValue and maxValue are int, so an attribute whose bound is missing from the payload
        /// reads as 0, the same as an explicit bound of 0.
        /// </summary>
        public int maxValue { get; set; }
        public int minValue { get; set; }
        public string name { get; set; }
        public string type { get; set; }
    }

    public class Scope160
    {
        public string engineId { get; set; }
    }
    /// <summary>
    /// Minimal descriptor shape with id, name and engine scopes but no attributes. Many types below
    /// repeat these same three fields.
    /// </summary>
    public class NxCounterHelloworld
    {
        public string id { get; set; }
        public string name { get; set; }
        public Scope161[] scopes { get; set; }
    }

    public class Scope161
    {
        public string engineId { get; set; }
    }
 

 

    /// <summary>
    /// Descriptor variant that carries base, flags and a support flag instead of an attribute list.
    /// </summary>
    public class NxElmebexObjectdetectionFace
    {
        public string _base { get; set; }
        public string flags { get; set; }
        /// <summary>
        /// Defaults to false when the key is missing, which cannot be told apart from an explicit
        /// false.
        /// </summary>
        public bool hasEverBeenSupported { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public Scope162[] scopes { get; set; }
    }

    public class Scope162
    {
        public string engineId { get; set; }
    }


    public class NxElmebexObjectdetectionLicenseplate
    {
        public string _base { get; set; }
        public string flags { get; set; }
        public bool hasEverBeenSupported { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public Scope163[] scopes { get; set; }
    }

    public class Scope163
    {
        public string engineId { get; set; }
    }
 

 
 

    public class NxElmebexObjectdetectionPerson
    {
        public string _base { get; set; }
        public string flags { get; set; }
        public bool hasEverBeenSupported { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public Scope164[] scopes { get; set; }
    }

    public class Scope164
    {
        public string engineId { get; set; }
    }

    public class NxElmebexObjectdetectionVehicle
    {
        public string _base { get; set; }
        public string flags { get; set; }
        public bool hasEverBeenSupported { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public Scope165[] scopes { get; set; }
    }

    public class Scope165
    {
        public string engineId { get; set; }
    }

    /// <summary>
    /// Same shape as the variants above but without hasEverBeenSupported, so that key is dropped if
    /// the payload sends it.
    /// </summary>
    public class NxElmebexObjectdetectionWisenetroadaiVehicle
    {
        public string _base { get; set; }
        public string flags { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public Scope166[] scopes { get; set; }
    }

    public class Scope166
    {
        public string engineId { get; set; }
    }
     



    /// <summary>
    /// Attribute-bearing descriptor whose Attribute35 entries keep only name and type. Any unit or
    /// subtype keys inside an attribute are dropped.
    /// </summary>
    public class NxHikvisionThermalobject
    {
        public Attribute35[] attributes { get; set; }
        public string icon { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public Scope167[] scopes { get; set; }
    }

    public class Attribute35
    {
        public string name { get; set; }
        public string type { get; set; }
    }

    public class Scope167
    {
        public string engineId { get; set; }
    }


    public class NxHikvisionThermalobjectalarm
    {
        public string id { get; set; }
        public string name { get; set; }
        public Scope168[] scopes { get; set; }
    }

    public class Scope168
    {
        public string engineId { get; set; }
    }


    /// <summary>
    /// Adds flags to the attribute-bearing shape. Attribute36 again holds only name and type.
    /// </summary>
    public class NxHikvisionThermalobjectmaxpoint
    {
        public Attribute36[] attributes { get; set; }
        public string flags { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public Scope169[] scopes { get; set; }
    }

    public class Attribute36
    {
        public string name { get; set; }
        public string type { get; set; }
    }

    public class Scope169
    {
        public string engineId { get; set; }
    }



    public class NxHikvisionThermalobjectminpoint
    {
        public Attribute37[] attributes { get; set; }
        public string flags { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public Scope170[] scopes { get; set; }
    }

    public class Attribute37
    {
        public string name { get; set; }
        public string type { get; set; }
    }

    public class Scope170
    {
        public string engineId { get; set; }
    }

    public class NxHikvisionThermalobjectprealarm
    {
        public string id { get; set; }
        public string name { get; set; }
        public Scope171[] scopes { get; set; }
    }

    public class Scope171
    {
        public string engineId { get; set; }
    }



    /// <summary>
    /// This shape has no name property, so a name key in the payload is dropped and only id
    /// identifies the entry.
    /// </summary>
    public class NxHikvisionHuman
    {
        public string _base { get; set; }
        public string flags { get; set; }
        public string id { get; set; }
        public Scope172[] scopes { get; set; }
    }

    public class Scope172
    {
        public string engineId { get; set; }
    }


    public class NxHikvisionShip
    {
        public string _base { get; set; }
        public string flags { get; set; }
        public string id { get; set; }
        public Scope173[] scopes { get; set; }
    }

    public class Scope173
    {
        public string engineId { get; set; }
    }


    public class NxHikvisionUndefined
    {
        public string _base { get; set; }
        public string flags { get; set; }
        public string id { get; set; }
        public Scope174[] scopes { get; set; }
    }

    public class Scope174
    {
        public string engineId { get; set; }
    }


    public class NxHikvisionVehicle1
    {
        public string _base { get; set; }
        public string flags { get; set; }
        public string id { get; set; }
        public Scope175[] scopes { get; set; }
    }

    public class Scope175
    {
        public string engineId { get; set; }
    }



    public class NxSampleHelloworld
    {
        public string id { get; set; }
        public string name { get; set; }
        public Scope176[] scopes { get; set; }
    }

    public class Scope176
    {
        public string engineId { get; set; }
    }
 
 

    public class NxStubBicycle
    {
        public string id { get; set; }
        public string name { get; set; }
        public Scope177[] scopes { get; set; }
    }

    public class Scope177
    {
        public string engineId { get; set; }
    }

    public class NxStubBlinkingobject
    {
        public string id { get; set; }
        public string name { get; set; }
        public Scope178[] scopes { get; set; }
    }

    public class Scope178
    {
        public string engineId { get; set; }
    }


    public class NxStubCar
    {
        public string id { get; set; }
        public string name { get; set; }
        public Scope179[] scopes { get; set; }
    }

    public class Scope179
    {
        public string engineId { get; set; }
    }

    public class NxStubCounter
    {
        public string id { get; set; }
        public string name { get; set; }
        public Scope180[] scopes { get; set; }
    }

    public class Scope180
    {
        public string engineId { get; set; }
    }

    public class NxStubFixedobject
    {
        public string id { get; set; }
        public string name { get; set; }
        public Scope181[] scopes { get; set; }
    }

    public class Scope181
    {
        public string engineId { get; set; }
    }


    public class NxStubHumanface
    {
        public string id { get; set; }
        public string name { get; set; }
        public Scope182[] scopes { get; set; }
    }

    public class Scope182
    {
        public string engineId { get; set; }
    }

    public class NxStubMotionvisualization
    {
        public string id { get; set; }
        public string name { get; set; }
        public Scope183[] scopes { get; set; }
    }

    public class Scope183
    {
        public string engineId { get; set; }
    }


    public class NxStubPedestrian
    {
        public string id { get; set; }
        public string name { get; set; }
        public Scope184[] scopes { get; set; }
    }

    public class Scope184
    {
        public string engineId { get; set; }
    }

    public class NxStubStone
    {
        public string id { get; set; }
        public string name { get; set; }
        public Scope185[] scopes { get; set; }
    }

    public class Scope185
    {
        public string engineId { get; set; }
    }

    public class NxStubTruck
    {
        public string id { get; set; }
        public string name { get; set; }
        public Scope186[] scopes { get; set; }
    }

    public class Scope186
    {
        public string engineId { get; set; }
    }



    public class NxTextdataHelloworld
    {
        public string id { get; set; }
        public string name { get; set; }
        public Scope187[] scopes { get; set; }
    }

    public class Scope187
    {
        public string engineId { get; set; }
    }

    public class NxTextdataTextdata
    {
        public string id { get; set; }
        public string name { get; set; }
        public Scope188[] scopes { get; set; }
    }

    public class Scope188
    {
        public string engineId { get; set; }
    }



    /// <summary>
    /// Same id, name and scopes shape as the minimal descriptors. The underscore in the class name
    /// has no effect on binding, because binding only looks at property names.
    /// </summary>
    public class UdpVideoaBus_Truck
    {
        public string id { get; set; }
        public string name { get; set; }
        public Scope189[] scopes { get; set; }
    }

    public class Scope189
    {
        public string engineId { get; set; }
    }

    public class UdpVideoaClutter
    {
        public string id { get; set; }
        public string name { get; set; }
        public Scope190[] scopes { get; set; }
    }

    public class Scope190
    {
        public string engineId { get; set; }
    }

    public class UdpVideoaCounter
    {
        public string id { get; set; }
        public string name { get; set; }
        public Scope191[] scopes { get; set; }
    }

    public class Scope191
    {
        public string engineId { get; set; }
    }

    public class UdpVideoaGroupofpeople
    {
        public string id { get; set; }
        public string name { get; set; }
        public Scope192[] scopes { get; set; }
    }

    public class Scope192
    {
        public string engineId { get; set; }
    }

    public class UdpVideoaObj
    {
        public string id { get; set; }
        public string name { get; set; }
        public Scope193[] scopes { get; set; }
    }

    public class Scope193
    {
        public string engineId { get; set; }
    }

    public class UdpVideoaPerson
    {
        public string id { get; set; }
        public string name { get; set; }
        public Scope194[] scopes { get; set; }
    }

    public class Scope194
    {
        public string engineId { get; set; }
    }

    public class UdpVideoaUnclassified
    {
        public string id { get; set; }
        public string name { get; set; }
        public Scope195[] scopes { get; set; }
    }

    public class Scope195
    {
        public string engineId { get; set; }
    }

    public class UdpVideoaUnknownobj
    {
        public string id { get; set; }
        public string name { get; set; }
        public Scope196[] scopes { get; set; }
    }

    public class Scope196
    {
        public string engineId { get; set; }
    }

    public class UdpVideoaVehicle
    {
        public string id { get; set; }
        public string name { get; set; }
        public Scope197[] scopes { get; set; }
    }

    public class Scope197
    {
        public string engineId { get; set; }
    }




    /// <summary>
    /// Maps each plugin key to its own id and name object. A property stays null when its key is
    /// absent, so callers must null-check it before reading id or name.
    /// </summary>
    public class Plugindescriptors
    {
        public NxAxis nxaxis { get; set; }
        public NxBosch nxbosch { get; set; }
        public NxCounter nxcounter { get; set; }
        public NxDahua nxdahua { get; set; }
        /// <summary>
        /// The underscore in nxdw_mtt, nxdw_mx9 and nxprovision_isr is part of the key each one
        /// binds to.
        /// </summary>
        public NxDw_Mtt nxdw_mtt { get; set; }
        public NxDw_Mx9 nxdw_mx9 { get; set; }
        public NxEvision nxevision { get; set; }
        /// <summary>
        /// The property is named nxhanwha but typed NxElmebex. Binding uses the property name, so
        /// it fills from a key spelled nxhanwha, and the type only supplies the id and name shape.
        /// </summary>
        public NxElmebex nxhanwha { get; set; }
        public NxHikvision nxhikvision { get; set; }
        public NxNyx nxnyx { get; set; }
        public NxProvision_Isr nxprovision_isr { get; set; }
        public NxSample nxsample { get; set; }
        public NxStub nxstub { get; set; }
        public NxTextdata nxtextdata { get; set; }
        public NxVca nxvca { get; set; }
        public NxVivotek nxvivotek { get; set; }
        public UdpVideoaEdge1 udpvideoaedge1 { get; set; }
    }

    /// <summary>
    /// Every plugin entry class below shares this id and name shape, yet each stays a separate
    /// type.
    /// </summary>
    public class NxAxis
    {
        public string id { get; set; }
        public string name { get; set; }
    }

    public class NxBosch
    {
        public string id { get; set; }
        public string name { get; set; }
    }


    public class NxCounter
    {
        public string id { get; set; }
        public string name { get; set; }
    }

    public class NxDahua
    {
        public string id { get; set; }
        public string name { get; set; }
    }
    public class NxDw_Mtt
    {
        public string id { get; set; }
        public string name { get; set; }
    }

    public class NxDw_Mx9
    {
        public string id { get; set; }
        public string name { get; set; }
    }



    public class NxEvision
    {
        public string id { get; set; }
        public string name { get; set; }
    }

    public class NxElmebex
    {
        public string id { get; set; }
        public string name { get; set; }
    }


    public class NxHikvision
    {
        public string id { get; set; }
        public string name { get; set; }
    }
    public class NxNyx
    {
        public string id { get; set; }
        public string name { get; set; }
    }

    public class NxProvision_Isr
    {
        public string id { get; set; }
        public string name { get; set; }
    }

    public class NxSample
    {
        public string id { get; set; }
        public string name { get; set; }
    }

    public class NxStub
    {
        public string id { get; set; }
        public string name { get; set; }
    }
    public class NxTextdata
    {
        public string id { get; set; }
        public string name { get; set; }
    }

    public class NxVca
    {
        public string id { get; set; }
        public string name { get; set; }
    }

    public class NxVivotek
    {
        public string id { get; set; }
        public string name { get; set; }
    }

    public class UdpVideoaEdge1
    {
        public string id { get; set; }
        public string name { get; set; }
    }


    /// <summary>
    /// Key/value pair shape. It matches a payload that lists entries as objects with key and value
    /// fields rather than as one JSON dictionary.
    /// </summary>
    public class Enginedescriptor
    {
        public string key { get; set; }
        public Value value { get; set; }
    }

    /// <summary>
    /// capabilities stays a raw string, and pluginId is kept as plain text. Nothing here links it
    /// to the plugin descriptor objects.
    /// </summary>
    public class Value
    {
        public string capabilities { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public string pluginId { get; set; }
    }

    /// <summary>
    /// Storage entry with its server, path, type, reported status and whether it is used for
    /// writing.
    /// </summary>
    public class Storage
    {
        public string id { get; set; }
        public string name { get; set; }
        public Parameters1 parameters { get; set; }
        public string path { get; set; }
        public string serverId { get; set; }
        /// <summary>
        /// spaceLimitB is long because byte counts pass int range. For example, a 500 GB limit is
        /// 500,000,000,000, far above int.MaxValue of 2,147,483,647.
        /// </summary>
        public long spaceLimitB { get; set; }
        public string status { get; set; }
        public string type { get; set; }
        public bool isUsedForWriting { get; set; }
    }

    public class Parameters1
    {
        /// <summary>
        /// space is long for the same byte-range reason, and it reads as 0 when the key is absent.
        /// </summary>
        public long space { get; set; }
    }

    /// <summary>
    /// Result wrapper that pairs bookmark entries with the Error, ErrorMessage and Server fields it
    /// implements for IWaveResult.
    /// </summary>
    public class GetBookmarksResult : IWaveResult
    {
        /// <summary>
        /// Starts as success, with Error 0 and ErrorMessage OK. Code that fills it must overwrite
        /// both on failure, or the result still reads as success.
        /// </summary>
        public GetBookmarksResult()
        {
            Error = 0;
            ErrorMessage = "OK";
        }

        public int Error { get; set; }
        public string ErrorMessage { get; set; }
        public string Server { get; set; }
        /// <summary>
        /// Stays null until assigned, so a result that reads as success can still have no array.
        /// </summary>
        public GetBookmarkResponse[]Bookmarks { get; set; }
    }

    public class GetBookmarkResponse
    {
        public  long creationTimeMs { get; set; }
        public string creatorUserId { get; set; }
        public string description { get; set; }
        public string deviceId { get; set; }
        /// <summary>
        /// durationMs is int, which caps a single bookmark at 2,147,483,647 ms, about 24.8 days.
        /// The two time fields beside it are long and have no such cap.
        /// </summary>
        public int durationMs { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public string serverId { get; set; }
        public long startTimeMs { get; set; }
        /// <summary>
        /// Null when the key is absent, and empty when the payload lists no tags.
        /// </summary>
        public string[] tags { get; set; }
    }

    /// <summary>
    /// Holds the filter values for a bookmark lookup: devices, a time window, a result limit and a
    /// text field.
    /// </summary>
    public class GetBookmarksRequest
    {
        /// <summary>
        /// Sets _format to JSON and _keepDefault to true, so a new request carries both without the
        /// caller setting them. startTimeMs, endTimeMs and limit stay 0 until assigned.
        /// </summary>
        public GetBookmarksRequest()
        {
            _format = "JSON";
            _keepDefault = true;
        }

        public string _format { get; set; }
        /// <summary>
        /// deviceId is an array, so one request can name several devices; it stays null when none
        /// was set.
        /// </summary>
        public string[] deviceId { get; set; }
        public bool _keepDefault { get; set; }
        public long startTimeMs { get; set; }
        public long endTimeMs { get; set; }
        public long limit { get; set; }
        public string Text { get; set; }
    }

    /// <summary>
    /// Result wrapper for a list of device records. Like the other results, its constructor starts
    /// it out as success.
    /// </summary>
    public class GetDeviceRecordsResult :IWaveResult
    {
        public GetDeviceRecordsResult()
        {
            Error = 0;
            ErrorMessage = "OK";
        }

        public int Error { get; set; }
        public string ErrorMessage { get; set; }
        public string Server { get; set; }
        public GetDeviceRecordResponse[] Devices { get; set; }
    }

    /// <summary>
    /// Single-record counterpart of GetDeviceRecordsResult: it holds one Response instead of an
    /// array and uses the same success defaults.
    /// </summary>
    public class  GetDeviceRecordResult : IWaveResult
    {
        public GetDeviceRecordResult()
        {
            Error = 0;
            ErrorMessage = "OK";
        }

        public int Error { get; set; }
        public string ErrorMessage { get; set; }
        public string Server { get; set; }
        public GetDeviceRecordResponse Response { get; set; }
    }

    /// <summary>
    /// One device record. Scalar values stay strings or bools, while nested sections get their own
    /// classes below and stay null when their keys are missing.
    /// </summary>
    public class GetDeviceRecordResponse
    {
        public string id { get; set; }
        public string physicalId { get; set; }
        public string url { get; set; }
        public string typeId { get; set; }
        public string name { get; set; }
        public string mac { get; set; }
        public string serverId { get; set; }
        public bool isManuallyAdded { get; set; }
        public string vendor { get; set; }
        public string model { get; set; }
        public GetDeviceRecord_Group group { get; set; }
        public GetDeviceRecord_Credentials credentials { get; set; }
        public GetDeviceRecord_Parameters parameters { get; set; }
        public string logicalId { get; set; }
        public GetDeviceRecord_Options options { get; set; }
        public GetDeviceRecord_Schedule schedule { get; set; }
        public GetDeviceRecord_Motion motion { get; set; }
        public string status { get; set; }
        public bool isLicenseUsed { get; set; }
        public string backupQuality { get; set; }
        /// <summary>
        /// status, backupQuality and capabilities are raw strings; nothing here parses them into
        /// flags or enums.
        /// </summary>
        public string capabilities { get; set; }
    }

    public class GetDeviceRecord_Group
    {
        public string id { get; set; }
        public string name { get; set; }
    }

    public class GetDeviceRecord_Credentials
    {
        public string user { get; set; }
        public string password { get; set; }
    }

    /// <summary>
    /// Device parameters that mix typed fields with object-typed ones whose shape is left open.
    /// </summary>
    public class GetDeviceRecord_Parameters
    {
        /// <summary>
        /// The two ptzCapabilities fields are ints, while the AddedByUser and UserIsAllowedToModify
        /// variants are strings, so comparing them needs a conversion first.
        /// </summary>
        public int configurationalPtzCapabilities { get; set; }
        public string deviceType { get; set; }
        public string driverClass { get; set; }
        public string firmware { get; set; }
        public GetDeviceRecord_Iosetting[] ioSettings { get; set; }
        public int keepCameraTimeSettings { get; set; }
        public GetDeviceRecord_Mediastreams mediaStreams { get; set; }
        public string motionStream { get; set; }
        public int ptzCapabilities { get; set; }
        public string ptzCapabilitiesAddedByUser { get; set; }
        public string ptzCapabilitiesUserIsAllowedToModify { get; set; }
        public Ptzhotkey[] ptzHotkeys { get; set; }
        /// <summary>
        /// Typed as object, so Newtonsoft stores a JToken here (a JObject, JArray or JValue), and
        /// callers must check its shape before reading it. The same holds for streamUrls,
        /// presetMapping and ptzActiveObject.
        /// </summary>
        public object ptzPresets { get; set; }
        public object streamUrls { get; set; }
        public string useMedia2ToFetchProfiles { get; set; }
        public string userPreferredPtzPresetType { get; set; }
        public object presetMapping { get; set; }
        public object ptzActiveObject { get; set; }
        /// <summary>
        /// Becomes an object holding only an x value; any other key inside the sensitivity object
        /// is dropped.
        /// </summary>
        public GetDeviceRecord_Ptzpantiltsensitivity ptzPanTiltSensitivity { get; set; }
    }

    public class GetDeviceRecord_Presetmapping_Item
    {
        public string id { get; set; }
        public string name { get; set; }
    }

    public class GetDeviceRecord_Ptzactiveobject
    {
        public string type { get; set; }
    }

    public class GetDeviceRecord_Ptzpantiltsensitivity
    {
        public int x { get; set; }
    }
    /// <summary>
    /// preferredServerId, failoverPriority and the backup settings are strings, and nothing here
    /// maps them to fixed sets of values.
    /// </summary>
    public class GetDeviceRecord_Options
    {
        public bool isControlEnabled { get; set; }
        public bool isAudioEnabled { get; set; }
        public bool isDualStreamingDisabled { get; set; }
        public string dewarpingParams { get; set; }
        public string preferredServerId { get; set; }
        public string failoverPriority { get; set; }
        public string backupQuality { get; set; }
        public string backupContentType { get; set; }
        public string backupPolicy { get; set; }
    }

    /// <summary>
    /// Recording schedule made of an on/off switch, per-day task entries and bounds on archive
    /// days.
    /// </summary>
    public class GetDeviceRecord_Schedule
    {
        public bool isEnabled { get; set; }
        /// <summary>
        /// Each task covers one dayOfWeek from startTime to endTime, with its own recording type,
        /// quality, fps and bitrate. The times are plain ints with no unit conversion here.
        /// </summary>
        public GetDeviceRecord_Task[] tasks { get; set; }
        /// <summary>
        /// Both archive-day bounds read as 0 when their keys are absent.
        /// </summary>
        public int minArchiveDays { get; set; }
        public int maxArchiveDays { get; set; }
    }

    public class GetDeviceRecord_Task
    {
        public int startTime { get; set; }
        public int endTime { get; set; }
        public string recordingType { get; set; }
        public int dayOfWeek { get; set; }
        public string streamQuality { get; set; }
        public int fps { get; set; }
        public int bitrateKbps { get; set; }
        /// <summary>
        /// metadataTypes is a single raw string, not a list.
        /// </summary>
        public string metadataTypes { get; set; }
    }

    /// <summary>
    /// Motion settings: type and mask stay raw strings, and recordBeforeS and recordAfterS are
    /// ints, so fractional values cannot be held.
    /// </summary>
    public class GetDeviceRecord_Motion
    {
        public string type { get; set; }
        public string mask { get; set; }
        public int recordBeforeS { get; set; }
        public int recordAfterS { get; set; }
    }

    /// <summary>
    /// Wraps per-stream bitrate readings in one streams array.
    /// </summary>
    public class GetDeviceRecord_Bitrateinfos
    {
        public GetDeviceRecord_Stream[] streams { get; set; }
    }

    public class GetDeviceRecord_Stream
    {
        /// <summary>
        /// The measured and suggested rates are float, while fps and bitrateFactor are int, so each
        /// reading keeps fractional measured values beside whole-number settings.
        /// </summary>
        public float actualBitrate { get; set; }
        public float actualFps { get; set; }
        public float averageGopSize { get; set; }
        public int bitrateFactor { get; set; }
        /// <summary>
        /// encoderIndex is a string here but an int in GetDeviceRecord_Mediastreams_Stream, so
        /// matching streams across the two types needs a conversion.
        /// </summary>
        public string encoderIndex { get; set; }
        public int fps { get; set; }
        public int numberOfChannels { get; set; }
        public float rawSuggestedBitrate { get; set; }
        public string resolution { get; set; }
        public float suggestedBitrate { get; set; }
        /// <summary>
        /// Newtonsoft parses ISO 8601 date strings into this DateTime by default.
        /// </summary>
        public DateTime timestamp { get; set; }
    }

    /// <summary>
    /// Capability summary with audio and dual-stream flags plus per-stream limits.
    /// </summary>
    public class GetDeviceRecord_Mediacapabilities
    {
        public bool hasAudio { get; set; }
        public bool hasDualStreaming { get; set; }
        public GetDeviceRecord_Mediacapabilities_Streamcapability[] streamCapabilities { get; set; }
    }

    /// <summary>
    /// Key/value pair, so each stream's limits arrive as an array of entries rather than as a
    /// dictionary.
    /// </summary>
    public class GetDeviceRecord_Mediacapabilities_Streamcapability
    {
        public string key { get; set; }
        public GetDeviceRecord_Mediacapabilities_Streamcapability_Value value { get; set; }
    }

    public class GetDeviceRecord_Mediacapabilities_Streamcapability_Value
    {
        /// <summary>
        /// Defaults and limits are ints, so any key missing from the payload reads as 0.
        /// </summary>
        public int defaultBitrateKbps { get; set; }
        public int defaultFps { get; set; }
        public int maxBitrateKbps { get; set; }
        public int maxFps { get; set; }
        public int minBitrateKbps { get; set; }
    }

    public class GetDeviceRecord_Mediastreams
    {
        public GetDeviceRecord_Mediastreams_Stream[] streams { get; set; }
    }

    public class GetDeviceRecord_Mediastreams_Stream
    {
        /// <summary>
        /// codec is held as a numeric code and is not mapped to names here.
        /// </summary>
        public int codec { get; set; }
        public string resolution { get; set; }
        /// <summary>
        /// transports is a string array that stays null when the key is absent.
        /// </summary>
        public string[] transports { get; set; }
        public int encoderIndex { get; set; }
        /// <summary>
        /// Reads as false when the key is missing.
        /// </summary>
        public bool transcodingRequired { get; set; }
    }

    /// <summary>
    /// Declares no members, so deserializing an object into it keeps none of that object's keys.
    /// </summary>
    public class GetDeviceRecord_Streamurls
    {
    }
}
