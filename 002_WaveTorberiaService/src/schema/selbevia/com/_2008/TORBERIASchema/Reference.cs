namespace schema.selbevia.com._2008.TORBERIASchema {
    
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schema.selbevia.com/2008/TORBERIASchema")]
    public partial class tVideoAccessToken {
        
        private string usernameField;
        
        private string passwordField;
        
        private string hostnameField;
        
        private string portField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string username {
            get {
                return this.usernameField;
            }
            set {
                this.usernameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string password {
            get {
                return this.passwordField;
            }
            set {
                this.passwordField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public string hostname {
            get {
                return this.hostnameField;
            }
            set {
                this.hostnameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public string port {
            get {
                return this.portField;
            }
            set {
                this.portField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schema.selbevia.com/2008/TORBERIASchema")]
    public partial class tVendorParms {
        
        private System.Xml.XmlElement[] anyField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAnyElementAttribute(Order=0)]
        public System.Xml.XmlElement[] Any {
            get {
                return this.anyField;
            }
            set {
                this.anyField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schema.selbevia.com/2008/TORBERIASchema")]
    public partial class CameraPresetTag {
        
        private string presetidField;
        
        private string presetnameField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string presetid {
            get {
                return this.presetidField;
            }
            set {
                this.presetidField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string presetname {
            get {
                return this.presetnameField;
            }
            set {
                this.presetnameField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schema.selbevia.com/2008/TORBERIASchema")]
    public partial class ptzCapDesc {
        
        private PTZRepositionTypeCode panField;
        
        private PTZRepositionTypeCode tiltField;
        
        private PTZRepositionTypeCode zoomField;
        
        private YesNoOrBool ptzcenterField;
        
        private YesNoOrBool ptzscalezoomField;
        
        private YesNoOrBool ptzrectangleField;
        
        private YesNoOrBool ptzjoystickField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public PTZRepositionTypeCode pan {
            get {
                return this.panField;
            }
            set {
                this.panField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public PTZRepositionTypeCode tilt {
            get {
                return this.tiltField;
            }
            set {
                this.tiltField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public PTZRepositionTypeCode zoom {
            get {
                return this.zoomField;
            }
            set {
                this.zoomField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public YesNoOrBool ptzcenter {
            get {
                return this.ptzcenterField;
            }
            set {
                this.ptzcenterField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public YesNoOrBool ptzscalezoom {
            get {
                return this.ptzscalezoomField;
            }
            set {
                this.ptzscalezoomField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public YesNoOrBool ptzrectangle {
            get {
                return this.ptzrectangleField;
            }
            set {
                this.ptzrectangleField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public YesNoOrBool ptzjoystick {
            get {
                return this.ptzjoystickField;
            }
            set {
                this.ptzjoystickField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schema.selbevia.com/2008/TORBERIASchema")]
    public partial class cameraDesc {
        
        private string cameraidField;
        
        private string cameranameField;
        
        private CameraState stateField;
        
        private string livevideositeField;
        
        private string prerollField;
        
        private cameraDescRecord recordField;
        
        private ptzCapDesc ptzField;
        
        private CameraPresetTag[] presetsField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string cameraid {
            get {
                return this.cameraidField;
            }
            set {
                this.cameraidField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string cameraname {
            get {
                return this.cameranameField;
            }
            set {
                this.cameranameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public CameraState state {
            get {
                return this.stateField;
            }
            set {
                this.stateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public string livevideosite {
            get {
                return this.livevideositeField;
            }
            set {
                this.livevideositeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="duration", Order=4)]
        public string preroll {
            get {
                return this.prerollField;
            }
            set {
                this.prerollField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public cameraDescRecord record {
            get {
                return this.recordField;
            }
            set {
                this.recordField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public ptzCapDesc ptz {
            get {
                return this.ptzField;
            }
            set {
                this.ptzField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(Order=7)]
        [System.Xml.Serialization.XmlArrayItemAttribute("preset", IsNullable=false)]
        public CameraPresetTag[] presets {
            get {
                return this.presetsField;
            }
            set {
                this.presetsField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://schema.selbevia.com/2008/TORBERIASchema")]
    public partial class cameraDescRecord {
        
        private YesNoOrBool startstopField;
        
        private string recordingsiteField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public YesNoOrBool startstop {
            get {
                return this.startstopField;
            }
            set {
                this.startstopField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string recordingsite {
            get {
                return this.recordingsiteField;
            }
            set {
                this.recordingsiteField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(tVideoServer))]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schema.selbevia.com/2008/TORBERIASchema")]
    public partial class sysParms {
        
        private string serialnoField;
        
        private string systemnameField;
        
        private string productnameField;
        
        private string serverversionField;
        
        private string serveraddrField;
        
        private string prerollField;
        
        private string aliveintervalField;
        
        private ushort triggerportField;
        
        private bool triggerportFieldSpecified;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string serialno {
            get {
                return this.serialnoField;
            }
            set {
                this.serialnoField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string systemname {
            get {
                return this.systemnameField;
            }
            set {
                this.systemnameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public string productname {
            get {
                return this.productnameField;
            }
            set {
                this.productnameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public string serverversion {
            get {
                return this.serverversionField;
            }
            set {
                this.serverversionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public string serveraddr {
            get {
                return this.serveraddrField;
            }
            set {
                this.serveraddrField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="duration", Order=5)]
        public string preroll {
            get {
                return this.prerollField;
            }
            set {
                this.prerollField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="duration", Order=6)]
        public string aliveinterval {
            get {
                return this.aliveintervalField;
            }
            set {
                this.aliveintervalField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public ushort triggerport {
            get {
                return this.triggerportField;
            }
            set {
                this.triggerportField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool triggerportSpecified {
            get {
                return this.triggerportFieldSpecified;
            }
            set {
                this.triggerportFieldSpecified = value;
            }
        }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schema.selbevia.com/2008/TORBERIASchema")]
    public partial class tVideoServer : sysParms {
        
        private cameraDesc[] camerasField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute("camera", IsNullable=false)]
        public cameraDesc[] cameras {
            get {
                return this.camerasField;
            }
            set {
                this.camerasField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schema.selbevia.com/2008/TORBERIASchema")]
    public partial class tSettableParms {
        
        private bool systemnameSettableField;
        
        private bool systemnameSettableFieldSpecified;
        
        private bool cameranameSettableField;
        
        private bool cameranameSettableFieldSpecified;
        
        private bool prerollSettableField;
        
        private bool prerollSettableFieldSpecified;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public bool systemnameSettable {
            get {
                return this.systemnameSettableField;
            }
            set {
                this.systemnameSettableField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool systemnameSettableSpecified {
            get {
                return this.systemnameSettableFieldSpecified;
            }
            set {
                this.systemnameSettableFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public bool cameranameSettable {
            get {
                return this.cameranameSettableField;
            }
            set {
                this.cameranameSettableField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool cameranameSettableSpecified {
            get {
                return this.cameranameSettableFieldSpecified;
            }
            set {
                this.cameranameSettableFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public bool prerollSettable {
            get {
                return this.prerollSettableField;
            }
            set {
                this.prerollSettableField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool prerollSettableSpecified {
            get {
                return this.prerollSettableFieldSpecified;
            }
            set {
                this.prerollSettableFieldSpecified = value;
            }
        }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schema.selbevia.com/2008/TORBERIASchema")]
    public partial class tEngineAccess {
        
        private string usernameField;
        
        private string passwordField;
        
        private ushort portField;
        
        private ushort triggerportField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string username {
            get {
                return this.usernameField;
            }
            set {
                this.usernameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string password {
            get {
                return this.passwordField;
            }
            set {
                this.passwordField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public ushort port {
            get {
                return this.portField;
            }
            set {
                this.portField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public ushort triggerport {
            get {
                return this.triggerportField;
            }
            set {
                this.triggerportField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schema.selbevia.com/2008/TORBERIASchema")]
    public partial class tVendorConfig {
        
        private tEngineAccess engineaccesstokenField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public tEngineAccess engineaccesstoken {
            get {
                return this.engineaccesstokenField;
            }
            set {
                this.engineaccesstokenField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://schema.selbevia.com/2008/TORBERIASchema")]
    public partial class GetConfigRequest {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://schema.selbevia.com/2008/TORBERIASchema", Order=0)]
        public protoVersion ovidversion;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://schema.selbevia.com/2008/TORBERIASchema", Order=1)]
        public string eventserviceaddr;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://schema.selbevia.com/2008/TORBERIASchema", Order=2)]
        public tVideoAccessToken videoaccesstoken;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://schema.selbevia.com/2008/TORBERIASchema", Order=3)]
        public tVendorConfig vendorconfig;
        
        /// <remarks/>
        public GetConfigRequest() {
        }
        
        /// <remarks/>
        public GetConfigRequest(protoVersion ovidversion, string eventserviceaddr, tVideoAccessToken videoaccesstoken, tVendorConfig vendorconfig) {
            this.ovidversion = ovidversion;
            this.eventserviceaddr = eventserviceaddr;
            this.videoaccesstoken = videoaccesstoken;
            this.vendorconfig = vendorconfig;
        }
    }
    
    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlRootAttribute(ElementName="GetConfigResponse", Namespace="http://schema.selbevia.com/2008/TORBERIASchema")]
    public partial class GetConfigResponse {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://schema.selbevia.com/2008/TORBERIASchema", Order=0)]
        public protoVersion ovidversion;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public System.DateTime timestamp;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://schema.selbevia.com/2008/TORBERIASchema", Order=2)]
        public bool configured;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://schema.selbevia.com/2008/TORBERIASchema", Order=3)]
        public string configuredby;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://schema.selbevia.com/2008/TORBERIASchema", Order=4)]
        public bool serverlogin;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://schema.selbevia.com/2008/TORBERIASchema", Order=5)]
        public tSettableParms settableparms;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("videoserver", Namespace="http://schema.selbevia.com/2008/TORBERIASchema", Order=6)]
        public tVideoServer[] videoserver;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://schema.selbevia.com/2008/TORBERIASchema", Order=7)]
        public tVendorParms vendorparms;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("timestamp", Namespace="http://schema.selbevia.com/2008/TORBERIASchema", Order=1)]
        public string timestampString {
            get {
                return timestamp.ToString("s") + "Z";
            }
            set {
            }
        }
        
        /// <remarks/>
        public GetConfigResponse() {
        }
        
        /// <remarks/>
        public GetConfigResponse(protoVersion ovidversion, System.DateTime timestamp, bool configured, string configuredby, bool serverlogin, tSettableParms settableparms, tVideoServer[] videoserver, tVendorParms vendorparms) {
            this.ovidversion = ovidversion;
            this.timestamp = timestamp;
            this.configured = configured;
            this.configuredby = configuredby;
            this.serverlogin = serverlogin;
            this.settableparms = settableparms;
            this.videoserver = videoserver;
            this.vendorparms = vendorparms;
        }
    }
    
    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlRootAttribute(ElementName="SetConfigRequest", Namespace="http://schema.selbevia.com/2008/TORBERIASchema")]
    public partial class SetConfigRequest {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://schema.selbevia.com/2008/TORBERIASchema", Order=0)]
        public protoVersion ovidversion;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://schema.selbevia.com/2008/TORBERIASchema", Order=1)]
        public string eventserviceaddr;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://schema.selbevia.com/2008/TORBERIASchema", Order=2)]
        public tVideoAccessToken videoaccesstoken;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://schema.selbevia.com/2008/TORBERIASchema", Order=3)]
        public tVendorConfig vendorconfig;
        
        /// <remarks/>
        public SetConfigRequest() {
        }
        
        /// <remarks/>
        public SetConfigRequest(protoVersion ovidversion, string eventserviceaddr, tVideoAccessToken videoaccesstoken, tVendorConfig vendorconfig) {
            this.ovidversion = ovidversion;
            this.eventserviceaddr = eventserviceaddr;
            this.videoaccesstoken = videoaccesstoken;
            this.vendorconfig = vendorconfig;
        }
    }
    
    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlRootAttribute(ElementName="SetConfigResponse", Namespace="http://schema.selbevia.com/2008/TORBERIASchema")]
    public partial class SetConfigResponse {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://schema.selbevia.com/2008/TORBERIASchema", Order=0)]
        public protoVersion ovidversion;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public System.DateTime timestamp;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://schema.selbevia.com/2008/TORBERIASchema", Order=2)]
        public bool configured;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://schema.selbevia.com/2008/TORBERIASchema", Order=3)]
        public string configuredby;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://schema.selbevia.com/2008/TORBERIASchema", Order=4)]
        public bool serverlogin;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://schema.selbevia.com/2008/TORBERIASchema", Order=5)]
        public tSettableParms settableparms;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("videoserver", Namespace="http://schema.selbevia.com/2008/TORBERIASchema", Order=6)]
        public tVideoServer[] videoserver;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://schema.selbevia.com/2008/TORBERIASchema", Order=7)]
        public tVendorParms vendorparms;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("timestamp", Namespace="http://schema.selbevia.com/2008/TORBERIASchema", Order=1)]
        public string timestampString {
            get {
                return timestamp.ToString("s") + "Z";
            }
            set {
            }
        }
        
        /// <remarks/>
        public SetConfigResponse() {
        }
        
        /// <remarks/>
        public SetConfigResponse(protoVersion ovidversion, System.DateTime timestamp, bool configured, string configuredby, bool serverlogin, tSettableParms settableparms, tVideoServer[] videoserver, tVendorParms vendorparms) {
            this.ovidversion = ovidversion;
            this.timestamp = timestamp;
            this.configured = configured;
            this.configuredby = configuredby;
            this.serverlogin = serverlogin;
            this.settableparms = settableparms;
            this.videoserver = videoserver;
            this.vendorparms = vendorparms;
        }
    }
    
    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlRootAttribute(ElementName="RemoveConfigRequest", Namespace="http://schema.selbevia.com/2008/TORBERIASchema")]
    public partial class RemoveConfigRequest {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://schema.selbevia.com/2008/TORBERIASchema", Order=0)]
        public string systemname;
        
        /// <remarks/>
        public RemoveConfigRequest() {
        }
        
        /// <remarks/>
        public RemoveConfigRequest(string systemname) {
            this.systemname = systemname;
        }
    }
    
    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlRootAttribute(ElementName="RemoveConfigResponse", Namespace="http://schema.selbevia.com/2008/TORBERIASchema")]
    public partial class RemoveConfigResponse {
    }
    
    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlRootAttribute(ElementName="ChangeCameraPositionRequest", Namespace="http://schema.selbevia.com/2008/TORBERIASchema")]
    public partial class ChangeCameraPositionRequest {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://schema.selbevia.com/2008/TORBERIASchema", Order=0)]
        public string cameraid;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://schema.selbevia.com/2008/TORBERIASchema", Order=1)]
        public string cameraname;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://schema.selbevia.com/2008/TORBERIASchema", Order=2)]
        public string presetid;
        
        /// <remarks/>
        public ChangeCameraPositionRequest() {
        }
        
        /// <remarks/>
        public ChangeCameraPositionRequest(string cameraid, string cameraname, string presetid) {
            this.cameraid = cameraid;
            this.cameraname = cameraname;
            this.presetid = presetid;
        }
    }
}

namespace schema.selbevia.com._2008.Logger {
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.8.3928.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="S2VideoAdapterSOAPv12", Namespace="http://schema.selbevia.com/2008/TORBERIA")]
    public partial class S2TORBERIAEventService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback ReportMotionEventOperationCompleted;
        
        private System.Threading.SendOrPostCallback ReportEventOperationCompleted;

        /// <remarks/>
        public S2TORBERIAEventService() {
            this.SoapVersion = System.Web.Services.Protocols.SoapProtocolVersion.Soap12;
            this.Url = "http://controller.example:3010/";
        }

        /// <remarks/>
        public event ReportMotionEventCompletedEventHandler ReportMotionEventCompleted;

        /// <remarks/>
        public event ReportEventCompletedEventHandler ReportEventCompleted;

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schema.selbevia.com/2008/Logger/MotionEventReport", RequestElementName="MotionEventReport", RequestNamespace="http://schema.selbevia.com/2008/TORBERIASchema", ResponseElementName="MotionEventReply", ResponseNamespace="http://schema.selbevia.com/2008/TORBERIASchema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void ReportMotionEvent(System.DateTime timestamp, schema.selbevia.com._2008.TORBERIASchema.TORBERIAEventReasonCode reasoncode, string messagetext, string serveraddr, string systemname, string cameraid, string cameraname, string recordingid, System.DateTime recordingstart, System.DateTime recordingstop, [System.Xml.Serialization.XmlIgnoreAttribute()] bool recordingstopSpecified) {
            this.Invoke("ReportMotionEvent", new object[] {
                        timestamp,
                        reasoncode,
                        messagetext,
                        serveraddr,
                        systemname,
                        cameraid,
                        cameraname,
                        recordingid,
                        recordingstart,
                        recordingstop,
                        recordingstopSpecified});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginReportMotionEvent(System.DateTime timestamp, schema.selbevia.com._2008.TORBERIASchema.TORBERIAEventReasonCode reasoncode, string messagetext, string serveraddr, string systemname, string cameraid, string cameraname, string recordingid, System.DateTime recordingstart, System.DateTime recordingstop, bool recordingstopSpecified, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ReportMotionEvent", new object[] {
                        timestamp,
                        reasoncode,
                        messagetext,
                        serveraddr,
                        systemname,
                        cameraid,
                        cameraname,
                        recordingid,
                        recordingstart,
                        recordingstop,
                        recordingstopSpecified}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndReportMotionEvent(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        public void ReportMotionEventAsync(System.DateTime timestamp, schema.selbevia.com._2008.TORBERIASchema.TORBERIAEventReasonCode reasoncode, string messagetext, string serveraddr, string systemname, string cameraid, string cameraname, string recordingid, System.DateTime recordingstart, System.DateTime recordingstop, bool recordingstopSpecified) {
            this.ReportMotionEventAsync(timestamp, reasoncode, messagetext, serveraddr, systemname, cameraid, cameraname, recordingid, recordingstart, recordingstop, recordingstopSpecified, null);
        }
        
        /// <remarks/>
        public void ReportMotionEventAsync(System.DateTime timestamp, schema.selbevia.com._2008.TORBERIASchema.TORBERIAEventReasonCode reasoncode, string messagetext, string serveraddr, string systemname, string cameraid, string cameraname, string recordingid, System.DateTime recordingstart, System.DateTime recordingstop, bool recordingstopSpecified, object userState) {
            if ((this.ReportMotionEventOperationCompleted == null)) {
                this.ReportMotionEventOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReportMotionEventOperationCompleted);
            }
            this.InvokeAsync("ReportMotionEvent", new object[] {
                        timestamp,
                        reasoncode,
                        messagetext,
                        serveraddr,
                        systemname,
                        cameraid,
                        cameraname,
                        recordingid,
                        recordingstart,
                        recordingstop,
                        recordingstopSpecified}, this.ReportMotionEventOperationCompleted, userState);
        }
        
        private void OnReportMotionEventOperationCompleted(object arg) {
            if ((this.ReportMotionEventCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReportMotionEventCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schema.selbevia.com/2008/Logger/EventReport", RequestElementName="EventReport", RequestNamespace="http://schema.selbevia.com/2008/TORBERIASchema", ResponseElementName="EventReply", ResponseNamespace="http://schema.selbevia.com/2008/TORBERIASchema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void ReportEvent(System.DateTime timestamp, schema.selbevia.com._2008.TORBERIASchema.TORBERIAEventReasonCode reasoncode, string messagetext, string serveraddr, string systemname, string cameraid, string cameraname, string recordingid, System.DateTime recordingstart, [System.Xml.Serialization.XmlIgnoreAttribute()] bool recordingstartSpecified, System.DateTime recordingstop, [System.Xml.Serialization.XmlIgnoreAttribute()] bool recordingstopSpecified) {
            this.Invoke("ReportEvent", new object[] {
                        timestamp,
                        reasoncode,
                        messagetext,
                        serveraddr,
                        systemname,
                        cameraid,
                        cameraname,
                        recordingid,
                        recordingstart,
                        recordingstartSpecified,
                        recordingstop,
                        recordingstopSpecified});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginReportEvent(System.DateTime timestamp, schema.selbevia.com._2008.TORBERIASchema.TORBERIAEventReasonCode reasoncode, string messagetext, string serveraddr, string systemname, string cameraid, string cameraname, string recordingid, System.DateTime recordingstart, bool recordingstartSpecified, System.DateTime recordingstop, bool recordingstopSpecified, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ReportEvent", new object[] {
                        timestamp,
                        reasoncode,
                        messagetext,
                        serveraddr,
                        systemname,
                        cameraid,
                        cameraname,
                        recordingid,
                        recordingstart,
                        recordingstartSpecified,
                        recordingstop,
                        recordingstopSpecified}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndReportEvent(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        public void ReportEventAsync(System.DateTime timestamp, schema.selbevia.com._2008.TORBERIASchema.TORBERIAEventReasonCode reasoncode, string messagetext, string serveraddr, string systemname, string cameraid, string cameraname, string recordingid, System.DateTime recordingstart, bool recordingstartSpecified, System.DateTime recordingstop, bool recordingstopSpecified) {
            this.ReportEventAsync(timestamp, reasoncode, messagetext, serveraddr, systemname, cameraid, cameraname, recordingid, recordingstart, recordingstartSpecified, recordingstop, recordingstopSpecified, null);
        }
        
        /// <remarks/>
        public void ReportEventAsync(System.DateTime timestamp, schema.selbevia.com._2008.TORBERIASchema.TORBERIAEventReasonCode reasoncode, string messagetext, string serveraddr, string systemname, string cameraid, string cameraname, string recordingid, System.DateTime recordingstart, bool recordingstartSpecified, System.DateTime recordingstop, bool recordingstopSpecified, object userState) {
            if ((this.ReportEventOperationCompleted == null)) {
                this.ReportEventOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReportEventOperationCompleted);
            }
            this.InvokeAsync("ReportEvent", new object[] {
                        timestamp,
                        reasoncode,
                        messagetext,
                        serveraddr,
                        systemname,
                        cameraid,
                        cameraname,
                        recordingid,
                        recordingstart,
                        recordingstartSpecified,
                        recordingstop,
                        recordingstopSpecified}, this.ReportEventOperationCompleted, userState);
        }
        
        private void OnReportEventOperationCompleted(object arg) {
            if ((this.ReportEventCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReportEventCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
    }
}
