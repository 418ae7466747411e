/*
 * Describes the shapes of device analytics data. These are a key/value manifest entry listing
 * supported event and object types, a settings model built from nested sections and items, a
 * key/value entry of concrete settings values, and input/output port settings. The settings model
 * nests several levels deep (section to item to sub-item, and section to subsection to item to
 * template), and each level is its own class because its members differ. None of the classes has
 * logic, so arrays and nested objects stay null when unset and value-type members default to 0 or
 * false.
 */
using System;

namespace WaveVMSApi
{
    /// <summary>
    /// Pairs a key with the manifest contents for that key; the value holds a capabilities string
    /// and the lists of supported event and object type ids.
    /// </summary>
    public class GetDeviceRecord_Deviceagentmanifest
    {
        public String key { get;set; }
        public GetDeviceRecord_Deviceagentmanifest_Value value { get;set; }
    }
     
    public class GetDeviceRecord_Deviceagentmanifest_Value
    {
        public String capabilities { get;set; }
        /// <summary>
        /// Typed as Object although GetDeviceRecord_Deviceagentsettingsmodel describes the model's
        /// structure, so the nested sections are not reachable through typed members from here.
        /// </summary>
        public Object deviceAgentSettingsModel { get;set; }
        public String[] supportedEventTypeIds { get;set; }
        public String[] supportedObjectTypeIds { get;set; }
        /// <summary>
        /// An Object array rather than an array of
        /// GetDeviceRecord_Deviceagentmanifest_Value_Supportedtype, so each entry needs a cast or
        /// conversion before its objectTypeId and attributes can be read.
        /// </summary>
        public Object[] supportedTypes { get;set; }
    }
    
    /// <summary>
    /// Root of the settings model: a type string plus top-level sections, each of which can hold
    /// both items and subsections of its own.
    /// </summary>
    public class GetDeviceRecord_Deviceagentsettingsmodel
    {
        public GetDeviceRecord_Section[] sections { get;set; }
        public String type { get;set; }
    }
    
    public class GetDeviceRecord_Section
    {
        public String[] _requiredForEventTypeIds { get;set; }
        public String caption { get;set; }
        public GetDeviceRecord_Section_Item[] items { get;set; }
        public String type { get;set; }
        /// <summary>
        /// Subsections use a separate class, GetDeviceRecord_Section_Section, whose items reach
        /// down to templates; nesting ends there because no class refers back to an earlier level.
        /// </summary>
        public GetDeviceRecord_Section_Section[] sections { get;set; }
        public Boolean _requiredForObjectDetection { get;set; }
        public String name { get;set; }
    }
    
    public class GetDeviceRecord_Section_Item
    {
        public String caption { get;set; }
        public String name { get;set; }
        public String type { get;set; }
        public GetDeviceRecord_Section_Item_Item[] items { get;set; }
    }
    
    public class GetDeviceRecord_Section_Item_Item
    {
        public String caption { get;set; }
        /// <summary>
        /// Object, so any kind of value can be held; minValue and maxValue are Int32, so they read
        /// 0 when not set and cannot hold fractions.
        /// </summary>
        public Object defaultValue { get;set; }
        public Int32 maxValue { get;set; }
        public Int32 minValue { get;set; }
        public String name { get;set; }
        public String type { get;set; }
        public String[] _requiredForEventTypeIds { get;set; }
        public Boolean _requiredForObjectDetection { get;set; }
        public String description { get;set; }
        public GetDeviceRecord_Section_Item_Item_Item[] items { get;set; }
    }
    
    public class GetDeviceRecord_Section_Item_Item_Item
    {
        public String caption { get;set; }
        public String name { get;set; }
        public String type { get;set; }
    }
    
    public class GetDeviceRecord_Section_Section
    {
        public String caption { get;set; }
        public GetDeviceRecord_Section_Section_Item[] items { get;set; }
        public String type { get;set; }
        public String[] _requiredForEventTypeIds { get;set; }
        public Boolean _requiredForObjectDetection { get;set; }
    }
    
    public class GetDeviceRecord_Section_Section_Item
    {
        public String caption { get;set; }
        public GetDeviceRecord_Section_Section_Item_Item[] items { get;set; }
        public String type { get;set; }
        public String name { get;set; }
        /// <summary>
        /// Its name differs from the _requiredForObjectDetection flag used on the other levels; it
        /// is a separate property, not an alias.
        /// </summary>
        public Boolean _requiredForObjectDetectionBestShot { get;set; }
    }
    
    public class GetDeviceRecord_Section_Section_Item_Item
    {
        public Int32 count { get;set; }
        public Int32 startIndex { get;set; }
        public GetDeviceRecord_Section_Section_Item_Item_Template template { get;set; }
        public String type { get;set; }
        public String caption { get;set; }
        public GetDeviceRecord_Section_Section_Item_Item_Item[] items { get;set; }
        public Int32 maxValue { get;set; }
        public String name { get;set; }
        /// <summary>
        /// Holds exactly two caption strings, MASK and NO_MASK, rather than a dictionary, so any
        /// other caption key has no place here.
        /// </summary>
        public GetDeviceRecord_Section_Section_Item_Item_Itemcaptions itemCaptions { get;set; }
        /// <summary>
        /// A String array, so any bounds it lists stay as text; maxValue beside it is a separate
        /// Int32.
        /// </summary>
        public String[] range { get;set; }
        public Object defaultValue { get;set; }
        public String _comment { get;set; }
    }
    
    public class GetDeviceRecord_Section_Section_Item_Item_Template
    {
        public String caption { get;set; }
        public String[] filledCheckItems { get;set; }
        public GetDeviceRecord_Section_Section_Item_Item_Template_Item[] items { get;set; }
        public String type { get;set; }
        public Int32 maxPoints { get;set; }
        public Int32 minPoints { get;set; }
        public String name { get;set; }
    }
    
    public class GetDeviceRecord_Section_Section_Item_Item_Template_Item
    {
        public String caption { get;set; }
        public Int32 maxPoints { get;set; }
        public Int32 minPoints { get;set; }
        public String name { get;set; }
        public String type { get;set; }
        /// <summary>
        /// Int32 here, unlike the Object-typed defaultValue on the other item classes, so only
        /// whole numbers fit.
        /// </summary>
        public Int32 defaultValue { get;set; }
        public Int32 maxValue { get;set; }
        public Int32 minValue { get;set; }
        public GetDeviceRecord_Section_Section_Item_Item_Template_Item_Item[] items { get;set; }
    }
    
    public class GetDeviceRecord_Section_Section_Item_Item_Template_Item_Item
    {
        public String caption { get;set; }
        public String name { get;set; }
        public String type { get;set; }
    }
    
    public class GetDeviceRecord_Section_Section_Item_Item_Itemcaptions
    {
        public String MASK { get;set; }
        public String NO_MASK { get;set; }
    }
    
    public class GetDeviceRecord_Section_Section_Item_Item_Item
    {
        public String caption { get;set; }
        public String name { get;set; }
        public String type { get;set; }
    }
    /// <summary>
    /// Matches the entry shape of supportedTypes but is not referenced by it, since that array is
    /// declared as Object[].
    /// </summary>
    public class GetDeviceRecord_Deviceagentmanifest_Value_Supportedtype
    {
        public String[] attributes { get;set; }
        public String objectTypeId { get;set; }
    }

    /// <summary>
    /// Key/value entry for concrete settings values, pairing a key with a fixed set of typed
    /// settings.
    /// </summary>
    public class GetDeviceRecord_Deviceagentssettingsvaluesproperty
    {
        public String key { get;set; }
        public GetDeviceRecord_Deviceagentssettingsvaluesproperty_Value value { get;set; }
    }
    
    /// <summary>
    /// Holds one named property per setting, so a setting not listed has no member to go into;
    /// unset numeric and Boolean members read 0 and false.
    /// </summary>
    public class GetDeviceRecord_Deviceagentssettingsvaluesproperty_Value
    {
        public Int32 AudioDetectionThresholdLevel { get;set; }
        public Int32 DefocusDetectionMinimumDuration { get;set; }
        public Int32 DefocusDetectionSensitivityLevel { get;set; }
        public Int32 DefocusDetectionThresholdLevel { get;set; }
        public String FaceMaskDetectionDetectionMode { get;set; }
        public Int32 FaceMaskDetectionDuration { get;set; }
        public Int32 IVAIncludeArea1AppearDuration { get;set; }
        public Int32 IVAIncludeArea1LoiteringDuration { get;set; }
        public Int32 IVAIncludeArea2AppearDuration { get;set; }
        public Int32 IVAIncludeArea2LoiteringDuration { get;set; }
        public Int32 IVAIncludeArea3AppearDuration { get;set; }
        public Int32 IVAIncludeArea3LoiteringDuration { get;set; }
        public Int32 IVAIncludeArea4AppearDuration { get;set; }
        public Int32 IVAIncludeArea4LoiteringDuration { get;set; }
        public GetDeviceRecord_IVALine1Points IVALine1Points { get;set; }
        public Boolean IVALine1Vehicle { get;set; }
        public GetDeviceRecord_IVAObjectsizeConstraints IVAObjectSizeConstraints { get;set; }
        public GetDeviceRecord_MotiondetectionIncludearea1Points MotionDetectionIncludeArea1Points { get;set; }
        public Int32 MotionDetectionIncludeArea1SensitivityLevel { get;set; }
        public Int32 MotionDetectionIncludeArea1ThresholdLevel { get;set; }
        public Int32 MotionDetectionIncludeArea2SensitivityLevel { get;set; }
        public Int32 MotionDetectionIncludeArea2ThresholdLevel { get;set; }
        public Int32 MotionDetectionIncludeArea3SensitivityLevel { get;set; }
        public Int32 MotionDetectionIncludeArea3ThresholdLevel { get;set; }
        public Int32 MotionDetectionIncludeArea4SensitivityLevel { get;set; }
        public Int32 MotionDetectionIncludeArea4ThresholdLevel { get;set; }
        public GetDeviceRecord_MotiondetectionObjectsizeConstraints MotionDetectionObjectSizeConstraints { get;set; }
        public Boolean ObjectDetectionBestShotVehicle { get;set; }
        public String ObjectDetectionFaceMaskDetectedColor { get;set; }
        public String ObjectDetectionFaceMaskNotDefinedColor { get;set; }
        public String ObjectDetectionFaceMaskNotDetectedColor { get;set; }
        public Int32 ObjectDetectionMinimumDuration { get;set; }
        public Boolean ObjectDetectionVehicle { get;set; }
        public Int32 ShockDetectionSensitivityLevel { get;set; }
        public Int32 ShockDetectionThresholdLevel { get;set; }
        public Int32 SoundClassificationThresholdLevel { get;set; }
        public Int32 TamperingDetectionMinimumDuration { get;set; }
        public Int32 TamperingDetectionSensitivityLevel { get;set; }
        public Int32 TamperingDetectionThresholdLevel { get;set; }
    }
    
    public class GetDeviceRecord_IVALine1Points
    {
        public GetDeviceRecord_IVALine1Points_Figure figure { get;set; }
    }
    
    public class GetDeviceRecord_IVALine1Points_Figure
    {
        public String direction { get;set; }
        /// <summary>
        /// A jagged array in which each inner float array is one point; inner arrays may differ in
        /// length, since nothing here checks them.
        /// </summary>
        public float[][] points { get;set; }
    }
    
    public class GetDeviceRecord_IVAObjectsizeConstraints
    {
        public float[] maximum { get;set; }
        public float[] minimum { get;set; }
    }
    
    public class GetDeviceRecord_MotiondetectionIncludearea1Points
    {
        public GetDeviceRecord_MotiondetectionIncludearea1Points_Figure figure { get;set; }
    }
    
    public class GetDeviceRecord_MotiondetectionIncludearea1Points_Figure
    {
        public float[][] points { get;set; }
    }
    
    /// <summary>
    /// maximum is Int32[] while minimum is float[], unlike GetDeviceRecord_IVAObjectsizeConstraints
    /// where both are float[], so maximum values here cannot hold fractions.
    /// </summary>
    public class GetDeviceRecord_MotiondetectionObjectsizeConstraints
    {
        public Int32[] maximum { get;set; }
        public float[] minimum { get;set; }
    }

    /// <summary>
    /// Describes one input/output port with default states, names and port type all held as
    /// strings, including supportedPortTypes, which keeps the supported types in one string rather
    /// than an array.
    /// </summary>
    public class GetDeviceRecord_Iosetting
    {
        public String iDefaultState { get;set; }
        public String id { get;set; }
        public String oDefaultState { get;set; }
        public String outputName { get;set; }
        public String portType { get;set; }
        public String supportedPortTypes { get;set; }
        public String inputName { get;set; }
    }
}
