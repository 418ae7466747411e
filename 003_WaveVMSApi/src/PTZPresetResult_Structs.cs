/*
 * Describes a PTZ preset as a position in a named coordinate space, paired with the preset's id
 * and name. Alongside it are hotkey entries that map an integer key to a string, and a set of
 * dewarping settings. The position's pan and tilt are float while zoom is Int32, so fractional
 * zoom values do not fit.
 */
using System;

namespace WaveVMSApi
{
    public class Device_PtzPreset
    {
        public PtzPreset_Data data { get; set; }
        public PtzPreset_Preset preset { get; set; }
    }
    
    public class Ptzhotkey
    {
        public Int32 key { get; set; }
        public String value { get; set; }
    }

    public class PtzPreset_Data
    {
        public PtzPreset_Data_Position position { get; set; }
        public String space { get; set; }
    }
    
    public class PtzPreset_Data_Position
    {
        public float pan { get; set; }
        public float tilt { get; set; }
        public Int32 zoom { get; set; }
    }
    
    public class PtzPreset_Preset
    {
        public String id { get; set; }
        public String name { get; set; }
    }

    public class DewarpingParams
    {
        public String cameraProjection { get; set; }
        public Boolean enabled { get; set; }
        public Int32 fovRot { get; set; }
        public Int32 hStretch { get; set; }
        public float radius { get; set; }
        public Int32 sphereAlpha { get; set; }
        public Int32 sphereBeta { get; set; }
        public String viewMode { get; set; }
        public float xCenter { get; set; }
        public float yCenter { get; set; }
    }
}
