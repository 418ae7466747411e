/*
 * Shapes describing server records, either for one server or for a list of them, down to each
 * server's parameters and its analytics taxonomy. Both result classes start as success (Error 0,
 * "OK"). The single form holds one record in Response, and the list form holds an array in
 * Servers. Each record nests OS info, parameters and storages, and the parameters nest a taxonomy
 * whose color, enum and event descriptors are fixed sets of properties, one per type. Nothing here
 * validates or fills values, so every reference field stays null unless it is set.
 */
namespace WaveVMSApi
{
    /// <summary>
    /// List form of the server record result. The records go in Servers rather than in a Response
    /// property as in the single form, so code that reads either result must pick the right member.
    /// </summary>
    public class GetServerRecordsResult : IWaveResult
    {
        public GetServerRecordsResult()
        {
            // With these defaults, a fresh result reads as success while Servers is still null, so
            // Error alone does not show whether records were filled in; check Servers for null
            // before reading it.
            this.Error = 0;
            this.ErrorMessage = "OK";
        }

        public int Error { get; set; }
        public string ErrorMessage { get; set; }

        /// <summary>
        /// Server is a plain string set by whoever builds the result, and nothing in this class
        /// ties it to the records.
        /// </summary>
        public string Server { get; set; }
        public GetServerRecordResponse[] Servers { get; set; }
    }

    /// <summary>
    /// Single form of the server record result, holding one record in Response instead of an array.
    /// </summary>
    public class GetServerRecordResult : IWaveResult
    {
        public GetServerRecordResult()
        {
            // As in the list form, a new instance reads as success while Response stays null until
            // it is assigned.
            this.Error = 0;
            this.ErrorMessage = "OK";
        }

        public int Error { get; set; }
        public string ErrorMessage { get; set; }

        public string Server { get; set; }
        public GetServerRecordResponse Response { get; set; }
    }

    /// <summary>
    /// One server record. When a field is never set, reference fields stay null and value fields
    /// are false or 0, so a maxCameras of 0 may be either a missing value or a real zero.
    /// </summary>
    public class GetServerRecordResponse
    {
        /// <summary>
        /// endpoints lists addresses as separate strings, apart from the single url below, and
        /// nothing here keeps the two consistent.
        /// </summary>
        public string[] endpoints { get; set; }
        /// <summary>
        /// flags arrives as one string rather than a set of values, so any test on it is a string
        /// comparison.
        /// </summary>
        public string flags { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public string authKey { get; set; }
        /// <summary>
        /// The same id name also appears in the parameters object; the two are separate fields, and
        /// nothing here keeps them equal.
        /// </summary>
        public string metadataStorageId { get; set; }
        public GetServerRecords_Osinfo osInfo { get; set; }
        /// <summary>
        /// parameters holds most of the hardware and software details, including the analytics
        /// taxonomy.
        /// </summary>
        public GetServerRecords_Parameters parameters { get; set; }
        /// <summary>
        /// status is free text, so checking it against known states is a string match.
        /// </summary>
        public string status { get; set; }
        /// <summary>
        /// An absent storage list stays null rather than empty, so check for null before iterating.
        /// </summary>
        public Storage[] storages { get; set; }
        public string url { get; set; }
        /// <summary>
        /// version is kept as text, so comparing versions needs parsing; plain ordinal string order
        /// puts "10" before "9".
        /// </summary>
        public string version { get; set; }
        /// <summary>
        /// A bool defaults to false, so an absent flag reads as failover disabled.
        /// </summary>
        public bool isFailoverEnabled { get; set; }
        /// <summary>
        /// An int caps the count at 2,147,483,647, and a missing value reads as 0.
        /// </summary>
        public int maxCameras { get; set; }
    }

    /// <summary>
    /// OS details are kept as two strings, platform and variant version, with no parsing.
    /// </summary>
    public class GetServerRecords_Osinfo
    {
        public string platform { get; set; }
        public string variantVersion { get; set; }
    }

    /// <summary>
    /// Hardware and software parameters of one server. physicalMemory is a long, so a value such as
    /// 17,179,869,184 fits even though the int limit is 2,147,483,647.
    /// </summary>
    public class GetServerRecords_Parameters
    {
        public Analyticstaxonomydescriptors analyticsTaxonomyDescriptors { get; set; }
        /// <summary>
        /// certificate is one string, and nothing here parses or checks it.
        /// </summary>
        public string certificate { get; set; }
        public string cpuArchitecture { get; set; }
        public string cpuModelName { get; set; }
        /// <summary>
        /// fullVersion is separate from the record's own version field, and nothing here compares
        /// the two.
        /// </summary>
        public string fullVersion { get; set; }
        public string metadataStorageId { get; set; }
        /// <summary>
        /// networkInterfaces is a single string rather than an array, so splitting it into separate
        /// interfaces is left to the caller.
        /// </summary>
        public string networkInterfaces { get; set; }
        public long physicalMemory { get; set; }
        public string productNameShort { get; set; }
        /// <summary>
        /// publicIp is a string, so neither IPv4 nor IPv6 form is checked.
        /// </summary>
        public string publicIp { get; set; }
        public string publicationType { get; set; }
        public string systemRuntime { get; set; }
        /// <summary>
        /// An int that defaults to 0, so an absent offset cannot be told apart from a real offset
        /// of zero.
        /// </summary>
        public int timezoneUtcOffset { get; set; }
        /// <summary>
        /// A long is used so that traffic above 2,147,483,647 bytes still fits.
        /// </summary>
        public long udtInternetTraffic_bytes { get; set; }
    }

    /// <summary>
    /// Root of the analytics taxonomy. Engines come as an array, while the other six descriptor
    /// groups each come as a single object whose properties name the individual types.
    /// </summary>
    public class Analyticstaxonomydescriptors
    {
        /// <summary>
        /// Colors are one object with a single base color entry rather than a list.
        /// </summary>
        public Colortypedescriptors colorTypeDescriptors { get; set; }
        /// <summary>
        /// This is the only array here, so several engines can be listed at once.
        /// </summary>
        public Enginedescriptor[] engineDescriptors { get; set; }
        public Enumtypedescriptors enumTypeDescriptors { get; set; }
        public Eventtypedescriptors eventTypeDescriptors { get; set; }
        public Groupdescriptors groupDescriptors { get; set; }
        public Objecttypedescriptors objectTypeDescriptors { get; set; }
        public Plugindescriptors pluginDescriptors { get; set; }
    }

    /// <summary>
    /// This class holds just one property, so a color set under any other key has no property to
    /// land in.
    /// </summary>
    public class Colortypedescriptors
    {
        public NxBaseColor nxbaseColor { get; set; }
    }

    /// <summary>
    /// A color set. Unlike the enum sets below, its items are objects that each carry a name and an
    /// rgb string instead of bare strings.
    /// </summary>
    public class NxBaseColor
    {
        public string id { get; set; }
        public GetServerRecords_Item[] items { get; set; }
        public string name { get; set; }
    }

    /// <summary>
    /// One color: the name and the rgb value are both kept as text, so rgb keeps whatever format
    /// the server sends and is not split into components.
    /// </summary>
    public class GetServerRecords_Item
    {
        public string name { get; set; }
        public string rgb { get; set; }
    }

    /// <summary>
    /// Has one property per base enum type, 37 in all, each with its own class. Every one of those
    /// classes has the same id, items and name shape, so any change to that shape has to be
    /// repeated in each of them.
    /// </summary>
    public class Enumtypedescriptors
    {
        public NxBaseActivity nxbaseActivity { get; set; }
        public NxBaseAge nxbaseAge { get; set; }
        public NxBaseBagtype nxbaseBagType { get; set; }
        public NxBaseBiketype nxbaseBikeType { get; set; }
        public NxBaseBodyshape nxbaseBodyShape { get; set; }
        public NxBaseBottomclothingtype nxbaseBottomClothingType { get; set; }
        public NxBaseBustype nxbaseBusType { get; set; }
        /// <summary>
        /// nxbaseCarType and nxbaseCartType below differ by one letter and bind to separate
        /// classes, so take care not to swap them.
        /// </summary>
        public NxBaseCartype nxbaseCarType { get; set; }
        public NxBaseCarttype nxbaseCartType { get; set; }
        public NxBaseChintype nxbaseChinType { get; set; }
        public NxBaseCigarettetype nxbaseCigaretteType { get; set; }
        public NxBaseComplexion nxbaseComplexion { get; set; }
        public NxBaseEartype nxbaseEarType { get; set; }
        public NxBaseEmotion nxbaseEmotion { get; set; }
        public NxBaseEyebrowspace nxbaseEyebrowSpace { get; set; }
        public NxBaseEyelid nxbaseEyelid { get; set; }
        public NxBaseEyesshape nxbaseEyesShape { get; set; }
        public NxBaseFaceshape nxbaseFaceShape { get; set; }
        public NxBaseFacialhairtype nxbaseFacialHairType { get; set; }
        /// <summary>
        /// A missing enum set leaves its property null rather than empty, so read each one through
        /// a null check.
        /// </summary>
        public NxBaseGender nxbaseGender { get; set; }
        public NxBaseGlassestype nxbaseGlassesType { get; set; }
        public NxBaseGrain nxbaseGrain { get; set; }
        public NxBaseHairtype nxbaseHairType { get; set; }
        public NxBaseHattype nxbaseHatType { get; set; }
        public NxBaseLength nxbaseLength { get; set; }
        public NxBaseLiptype nxbaseLipType { get; set; }
        public NxBaseMobilephoneposition nxbaseMobilePhonePosition { get; set; }
        public NxBaseNosebridge nxbaseNoseBridge { get; set; }
        public NxBaseNoseend nxbaseNoseEnd { get; set; }
        public NxBaseNosewing nxbaseNoseWing { get; set; }
        public NxBaseOpenclosed nxbaseOpenClosed { get; set; }
        public NxBaseShoestype nxbaseShoesType { get; set; }
        public NxBaseSize nxbaseSize { get; set; }
        public NxBaseSpecialtype nxbaseSpecialType { get; set; }
        public NxBaseTopclothingtype nxbaseTopClothingType { get; set; }
        public NxBaseTrucktype nxbaseTruckType { get; set; }
        public NxBaseWidth nxbaseWidth { get; set; }
    }

    /// <summary>
    /// An enum set is an id, a display name and its values. JSON array order is kept, so items
    /// appear in the order the server listed them.
    /// </summary>
    public class NxBaseActivity
    {
        public string id { get; set; }
        /// <summary>
        /// items are bare strings, so values have no ids of their own and can only be matched by
        /// text.
        /// </summary>
        public string[] items { get; set; }
        public string name { get; set; }
    }

    public class NxBaseAge
    {
        public string id { get; set; }
        public string[] items { get; set; }
        public string name { get; set; }
    }

    public class NxBaseBagtype
    {
        public string id { get; set; }
        public string[] items { get; set; }
        public string name { get; set; }
    }

    public class NxBaseBiketype
    {
        public string id { get; set; }
        public string[] items { get; set; }
        public string name { get; set; }
    }

    public class NxBaseBodyshape
    {
        public string id { get; set; }
        public string[] items { get; set; }
        public string name { get; set; }
    }

    public class NxBaseBottomclothingtype
    {
        public string id { get; set; }
        public string[] items { get; set; }
        public string name { get; set; }
    }

    public class NxBaseBustype
    {
        public string id { get; set; }
        public string[] items { get; set; }
        public string name { get; set; }
    }

    public class NxBaseCartype
    {
        public string id { get; set; }
        public string[] items { get; set; }
        public string name { get; set; }
    }

    /// <summary>
    /// A separate class from NxBaseCartype above, reached through nxbaseCartType rather than
    /// nxbaseCarType, though the two have the same shape.
    /// </summary>
    public class NxBaseCarttype
    {
        public string id { get; set; }
        public string[] items { get; set; }
        public string name { get; set; }
    }

    public class NxBaseChintype
    {
        public string id { get; set; }
        public string[] items { get; set; }
        public string name { get; set; }
    }

    public class NxBaseCigarettetype
    {
        public string id { get; set; }
        public string[] items { get; set; }
        public string name { get; set; }
    }

    public class NxBaseComplexion
    {
        public string id { get; set; }
        public string[] items { get; set; }
        public string name { get; set; }
    }

    public class NxBaseEartype
    {
        public string id { get; set; }
        public string[] items { get; set; }
        public string name { get; set; }
    }

    public class NxBaseEmotion
    {
        public string id { get; set; }
        public string[] items { get; set; }
        public string name { get; set; }
    }

    public class NxBaseEyebrowspace
    {
        public string id { get; set; }
        public string[] items { get; set; }
        public string name { get; set; }
    }

    public class NxBaseEyelid
    {
        public string id { get; set; }
        public string[] items { get; set; }
        public string name { get; set; }
    }

    public class NxBaseEyesshape
    {
        public string id { get; set; }
        public string[] items { get; set; }
        public string name { get; set; }
    }

    public class NxBaseFaceshape
    {
        public string id { get; set; }
        public string[] items { get; set; }
        public string name { get; set; }
    }

    public class NxBaseFacialhairtype
    {
        public string id { get; set; }
        public string[] items { get; set; }
        public string name { get; set; }
    }

    public class NxBaseGender
    {
        public string id { get; set; }
        public string[] items { get; set; }
        public string name { get; set; }
    }

    public class NxBaseGlassestype
    {
        public string id { get; set; }
        public string[] items { get; set; }
        public string name { get; set; }
    }

    public class NxBaseGrain
    {
        public string id { get; set; }
        public string[] items { get; set; }
        public string name { get; set; }
    }

    public class NxBaseHairtype
    {
        public string id { get; set; }
        public string[] items { get; set; }
        public string name { get; set; }
    }

    public class NxBaseHattype
    {
        public string id { get; set; }
        public string[] items { get; set; }
        public string name { get; set; }
    }

    public class NxBaseLength
    {
        public string id { get; set; }
        public string[] items { get; set; }
        public string name { get; set; }
    }

    public class NxBaseLiptype
    {
        public string id { get; set; }
        public string[] items { get; set; }
        public string name { get; set; }
    }

    public class NxBaseMobilephoneposition
    {
        public string id { get; set; }
        public string[] items { get; set; }
        public string name { get; set; }
    }

    public class NxBaseNosebridge
    {
        public string id { get; set; }
        public string[] items { get; set; }
        public string name { get; set; }
    }

    public class NxBaseNoseend
    {
        public string id { get; set; }
        public string[] items { get; set; }
        public string name { get; set; }
    }

    public class NxBaseNosewing
    {
        public string id { get; set; }
        public string[] items { get; set; }
        public string name { get; set; }
    }

    public class NxBaseOpenclosed
    {
        public string id { get; set; }
        public string[] items { get; set; }
        public string name { get; set; }
    }

    public class NxBaseShoestype
    {
        public string id { get; set; }
        public string[] items { get; set; }
        public string name { get; set; }
    }

    public class NxBaseSize
    {
        public string id { get; set; }
        public string[] items { get; set; }
        public string name { get; set; }
    }

    public class NxBaseSpecialtype
    {
        public string id { get; set; }
        public string[] items { get; set; }
        public string name { get; set; }
    }

    public class NxBaseTopclothingtype
    {
        public string id { get; set; }
        public string[] items { get; set; }
        public string name { get; set; }
    }

    public class NxBaseTrucktype
    {
        public string id { get; set; }
        public string[] items { get; set; }
        public string name { get; set; }
    }

    /// <summary>
    /// The last of the enum sets, with the same id, items and name as the rest.
    /// </summary>
    public class NxBaseWidth
    {
        public string id { get; set; }
        public string[] items { get; set; }
        public string name { get; set; }
    }

    /// <summary>
    /// Event types are fixed properties rather than a dictionary keyed by type id, so only the
    /// event types listed here can be held. Each property stays null when its event type is absent.
    /// </summary>
    public class Eventtypedescriptors
    {
        /// <summary>
        /// These three property names embed long hex-like strings. Keep each spelling exactly as it
        /// stands, because changing a character changes which key the property represents.
        /// </summary>
        public NxAxisB20ea678FbabD97fF5cc681E31ffdbee nxaxisb20ea678fbabd97ff5cc681e31ffdbee { get; set; }
        public NxAxisB37730fe3E2d9Eb7Bee07732877Ec61f nxaxisb37730fe3e2d9eb7bee07732877ec61f { get; set; }
        public NxAxisF83daede7Fae6A512E9069017Dadfd62 nxaxisf83daede7fae6a512e9069017dadfd62 { get; set; }
        public NxBoschDetect_Any_Object nxboschDetect_any_object { get; set; }
        public NxBoschGlobalchange nxboschGlobalChange { get; set; }
        public NxBoschIVAIntrusionLeft_To_Right nxboschIVAIntrusionLeft_to_right { get; set; }
        public NxBoschIVAIntrusionObjekt_In_Field_1 nxboschIVAIntrusionObjekt_in_Field_1 { get; set; }
        public NxBoschIVAIntrusionRight_To_Left nxboschIVAIntrusionRight_to_left { get; set; }
        public NxBoschIVATrafficincidentsDropped_Object nxboschIVATrafficIncidentsDropped_object { get; set; }
        public NxBoschIVATrafficincidentsPedestrian nxboschIVATrafficIncidentsPedestrian { get; set; }
        public NxBoschIVATrafficincidentsSlow_Vehicle nxboschIVATrafficIncidentsSlow_vehicle { get; set; }
        public NxBoschIVATrafficincidentsStopped_Vehicle nxboschIVATrafficIncidentsStopped_vehicle { get; set; }
        public NxBoschIVATrafficincidentsWrong_Way nxboschIVATrafficIncidentsWrong_way { get; set; }
        public NxBoschSignaltoobright nxboschSignalTooBright { get; set; }
        public NxBoschSignaltoodark nxboschSignalTooDark { get; set; }
        public NxCounterCount nxcountercount { get; set; }
        public NxCounterNewtrack nxcounternewTrack { get; set; }
        public NxDw_MttAVDClarityabnormal nxdw_mttAVDclarityAbnormal { get; set; }
        public NxDw_MttAVDColorabnormal nxdw_mttAVDcolorAbnormal { get; set; }
        public NxDw_MttAVDScenechange nxdw_mttAVDsceneChange { get; set; }
        public NxDw_MttMOTION nxdw_mttMOTION { get; set; }
        public NxDw_MttPEAPerimeteralarm nxdw_mttPEAperimeterAlarm { get; set; }
        public NxDw_MttPEATripwirealarm nxdw_mttPEAtripwireAlarm { get; set; }
        public NxDw_TvtAOIENTRY nxdw_tvtAOIENTRY { get; set; }
        public NxDw_TvtAOILEAVE nxdw_tvtAOILEAVE { get; set; }
        public NxDw_TvtAVDClarityabnormal nxdw_tvtAVDclarityAbnormal { get; set; }
        public NxDw_TvtAVDColorabnormal nxdw_tvtAVDcolorAbnormal { get; set; }
        public NxDw_TvtAVDScenechange nxdw_tvtAVDsceneChange { get; set; }
        public NxDw_TvtMOTION nxdw_tvtMOTION { get; set; }
        public NxDw_TvtPASSLINECOUNT nxdw_tvtPASSLINECOUNT { get; set; }
        public NxDw_TvtPEAPerimeteralarm nxdw_tvtPEAperimeterAlarm { get; set; }
        public NxDw_TvtPEATripwirealarm nxdw_tvtPEAtripwireAlarm { get; set; }
        /// <summary>
        /// In this run the class names use different words from the property names, so when looking
        /// up an event type, search by the property name, which is what each entry is keyed by.
        /// </summary>
        public NxElmebexAlarminput nxhanwhaAlarmInput { get; set; }
        public NxElmebexAudioanalyticsExplosion nxhanwhaAudioAnalyticsExplosion { get; set; }
        public NxElmebexAudioanalyticsGlassbreak nxhanwhaAudioAnalyticsGlassBreak { get; set; }
        public NxElmebexAudioanalyticsGunshot nxhanwhaAudioAnalyticsGunshot { get; set; }
        public NxElmebexAudioanalyticsScream nxhanwhaAudioAnalyticsScream { get; set; }
        public NxElmebexAudiodetection nxhanwhaAudioDetection { get; set; }
        public NxElmebexBodytemperaturedetection nxhanwhaBodyTemperatureDetection { get; set; }
        public NxElmebexBoxtemperaturedetection nxhanwhaBoxTemperatureDetection { get; set; }
        public NxElmebexDefocusdetection nxhanwhaDefocusDetection { get; set; }
        public NxElmebexFacedetection nxhanwhaFaceDetection { get; set; }
        public NxElmebexFacemaskdetection nxhanwhaFaceMaskDetection { get; set; }
        public NxElmebexFogdetection nxhanwhaFogDetection { get; set; }
        public NxElmebexMotiondetection nxhanwhaMotionDetection { get; set; }
        public NxElmebexObjecttrackingBestshot nxhanwhaObjectTrackingBestShot { get; set; }
        public NxElmebexQueue1LevelHigh nxhanwhaQueue1LevelHigh { get; set; }
        public NxElmebexQueue1LevelMedium nxhanwhaQueue1LevelMedium { get; set; }
        public NxElmebexQueue2LevelHigh nxhanwhaQueue2LevelHigh { get; set; }
        public NxElmebexQueue2LevelMedium nxhanwhaQueue2LevelMedium { get; set; }
        public NxElmebexQueue3LevelHigh nxhanwhaQueue3LevelHigh { get; set; }
        public NxElmebexQueue3LevelMedium nxhanwhaQueue3LevelMedium { get; set; }
        public NxElmebexSdfail nxhanwhaSDFail { get; set; }
        public NxElmebexSdformat nxhanwhaSDFormat { get; set; }
        public NxElmebexSdfull nxhanwhaSDFull { get; set; }
        public NxElmebexSdinsert nxhanwhaSDInsert { get; set; }
        public NxElmebexShockdetection nxhanwhaShockDetection { get; set; }
        public NxElmebexTampering nxhanwhaTampering { get; set; }
        public NxElmebexTemperaturechangedetection nxhanwhaTemperatureChangeDetection { get; set; }
        public NxElmebexVideoanalyticsAppeardisappear nxhanwhaVideoAnalyticsAppearDisappear { get; set; }
        public NxElmebexVideoanalyticsEntering nxhanwhaVideoAnalyticsEntering { get; set; }
        public NxElmebexVideoanalyticsExiting nxhanwhaVideoAnalyticsExiting { get; set; }
        public NxElmebexVideoanalyticsIntrusion nxhanwhaVideoAnalyticsIntrusion { get; set; }
        public NxElmebexVideoanalyticsLoitering nxhanwhaVideoAnalyticsLoitering { get; set; }
        public NxElmebexVideoanalyticsPassing nxhanwhaVideoAnalyticsPassing { get; set; }
        /// <summary>
        /// These five property names differ in casing from their neighbours, and that casing is
        /// part of each name, so keep it exactly.
        /// </summary>
        public NxElmebexTrackingeventFace nxhanwhatrackingEventFace { get; set; }
        public NxElmebexTrackingeventLicenseplate nxhanwhatrackingEventLicensePlate { get; set; }
        public NxElmebexTrackingeventPerson nxhanwhatrackingEventPerson { get; set; }
        public NxElmebexTrackingeventVehicle nxhanwhatrackingEventVehicle { get; set; }
        public NxElmebexTrackingeventWisenetroadaiVehicle nxhanwhatrackingEventWisenetRoadAIVehicle { get; set; }
        /// <summary>
        /// The thermal alarm entries form a 2 by 5 grid: alarms 1 and 2, each with thermal 1 to 4
        /// plus an any entry, ten properties in all.
        /// </summary>
        public NxHikvisionAlarm1thermal1 nxhikvisionAlarm1Thermal1 { get; set; }
        public NxHikvisionAlarm1thermal2 nxhikvisionAlarm1Thermal2 { get; set; }
        public NxHikvisionAlarm1thermal3 nxhikvisionAlarm1Thermal3 { get; set; }
        public NxHikvisionAlarm1thermal4 nxhikvisionAlarm1Thermal4 { get; set; }
        public NxHikvisionAlarm1thermalany nxhikvisionAlarm1ThermalAny { get; set; }
        public NxHikvisionAlarm2thermal1 nxhikvisionAlarm2Thermal1 { get; set; }
        public NxHikvisionAlarm2thermal2 nxhikvisionAlarm2Thermal2 { get; set; }
        public NxHikvisionAlarm2thermal3 nxhikvisionAlarm2Thermal3 { get; set; }
        public NxHikvisionAlarm2thermal4 nxhikvisionAlarm2Thermal4 { get; set; }
        public NxHikvisionAlarm2thermalany nxhikvisionAlarm2ThermalAny { get; set; }
        public NxHikvisionAttendedbaggage nxhikvisionAttendedBaggage { get; set; }
        public NxHikvisionAudioexception nxhikvisionAudioException { get; set; }
        public NxHikvisionBlacklist nxhikvisionBlackList { get; set; }
        public NxHikvisionDefocus nxhikvisionDefocus { get; set; }
        public NxHikvisionFace nxhikvisionFace { get; set; }
        public NxHikvisionLinedetect nxhikvisionLineDetect { get; set; }
        public NxHikvisionMotion nxhikvisionMotion { get; set; }
        public NxHikvisionRegionentrance nxhikvisionRegionEntrance { get; set; }
        public NxHikvisionRegionexiting nxhikvisionRegionExiting { get; set; }
        public NxHikvisionScenechange nxhikvisionSceneChange { get; set; }
        public NxHikvisionTamper nxhikvisionTamper { get; set; }
        public NxHikvisionUnattendedbaggage nxhikvisionUnattendedBaggage { get; set; }
        public NxHikvisionVehicle nxhikvisionVehicle { get; set; }
        public NxHikvisionWhitelist nxhikvisionWhiteList { get; set; }
        public NxHikvisionFielddetection nxhikvisionfielddetection { get; set; }
        public NxHikvisionGroup nxhikvisiongroup { get; set; }
        public NxHikvisionLoitering nxhikvisionloitering { get; set; }
        public NxHikvisionOtherlist nxhikvisionotherlist { get; set; }
        public NxHikvisionParking nxhikvisionparking { get; set; }
        public NxHikvisionRapidmove nxhikvisionrapidMove { get; set; }
        public NxHikvisionVideoloss nxhikvisionvideoloss { get; set; }
        /// <summary>
        /// The sample and stub entries are ordinary properties here, held and left null like every
        /// other.
        /// </summary>
        public NxSampleNewtrack nxsamplenewTrack { get; set; }
        public NxStubGunshot nxstubgunshot { get; set; }
        public NxStubIntrusion nxstubintrusion { get; set; }
        public NxStubLinecrossing nxstublineCrossing { get; set; }
        public NxStubLoitering nxstubloitering { get; set; }
        public NxStubObjectinthearea nxstubobjectInTheArea { get; set; }
        public NxStubSuspiciousnoise nxstubsuspiciousNoise { get; set; }
        public NxSysCallrequest nxsysCallRequest { get; set; }
        public NxTextdataNewdata nxtextdatanewData { get; set; }
        public NxTextdataNewtrack nxtextdatanewTrack { get; set; }
        /// <summary>
        /// These three short names differ only in their last two letters, and each one binds to its
        /// own class.
        /// </summary>
        public NxVcaFd nxvcafd { get; set; }
        public NxVcaMd nxvcamd { get; set; }
        public NxVcaVca nxvcavca { get; set; }
        /// <summary>
        /// The entries from here to the end of the class use a udpvideoa prefix instead of nx and
        /// keep the same one-class-per-event pattern.
        /// </summary>
        public UdpVideoaAbandonded udpvideoaabandonded { get; set; }
        public UdpVideoaAppear udpvideoaappear { get; set; }
        public UdpVideoaDirection udpvideoadirection { get; set; }
        public UdpVideoaDisappear udpvideoadisappear { get; set; }
        public UdpVideoaDwell udpvideoadwell { get; set; }
        public UdpVideoaEnter udpvideoaenter { get; set; }
        public UdpVideoaExit udpvideoaexit { get; set; }
        public UdpVideoaLinecrossing udpvideoalineCrossing { get; set; }
        public UdpVideoaLinecounter udpvideoalinecounter { get; set; }
        public UdpVideoaLogical udpvideoalogical { get; set; }
        public UdpVideoaObjectinthearea udpvideoaobjectInTheArea { get; set; }
        public UdpVideoaRemoved udpvideoaremoved { get; set; }
        public UdpVideoaStopped udpvideoastopped { get; set; }
        public UdpVideoaTailgating udpvideoatailgating { get; set; }
        public UdpVideoaTamper udpvideoatamper { get; set; }
    }

    /// <summary>
    /// An event type descriptor. Besides id and name, it carries flags as a single string, a
    /// support flag and the scopes it applies to.
    /// </summary>
    public class NxAxisB20ea678FbabD97fF5cc681E31ffdbee
    {
        public string flags { get; set; }
        /// <summary>
        /// Defaults to false, so an absent value reads as never supported.
        /// </summary>
        public bool hasEverBeenSupported { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        /// <summary>
        /// scopes stays null when unset, so check it before iterating.
        /// </summary>
        public Scope[] scopes { get; set; }
    }

    /// <summary>
    /// A scope names one engine by its id string, and nothing here resolves that id against the
    /// taxonomy's engine descriptors.
    /// </summary>
    public class Scope
    {
        public string engineId { get; set; }
    }
}
