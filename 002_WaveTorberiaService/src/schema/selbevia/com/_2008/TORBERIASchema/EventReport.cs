namespace schema.selbevia.com._2008.TORBERIASchema {
    
    
    /// <summary>
    /// The EventReport message that the service posts to NetBox's Logger; element names and order
    /// as the generated Logger client in Reference.cs sends them.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlRootAttribute(ElementName="EventReport", Namespace="http://schema.selbevia.com/2008/TORBERIASchema")]
    public partial class ReportEventRequest {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://schema.selbevia.com/2008/TORBERIASchema", Order=0)]
        public System.DateTime timestamp;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://schema.selbevia.com/2008/TORBERIASchema", Order=1)]
        public TORBERIAEventReasonCode reasoncode;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://schema.selbevia.com/2008/TORBERIASchema", Order=2)]
        public string messagetext;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://schema.selbevia.com/2008/TORBERIASchema", Order=3)]
        public string serveraddr;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://schema.selbevia.com/2008/TORBERIASchema", Order=4)]
        public string systemname;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://schema.selbevia.com/2008/TORBERIASchema", Order=5)]
        public string cameraid;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://schema.selbevia.com/2008/TORBERIASchema", Order=6)]
        public string cameraname;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://schema.selbevia.com/2008/TORBERIASchema", Order=7)]
        public string recordingid;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://schema.selbevia.com/2008/TORBERIASchema", Order=8)]
        public System.DateTime recordingstart;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://schema.selbevia.com/2008/TORBERIASchema", Order=9)]
        public System.DateTime recordingstop;
    }
    
    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlRootAttribute(ElementName="EventReply", Namespace="http://schema.selbevia.com/2008/TORBERIASchema")]
    public partial class ReportEventResponse {
    }
    
    /// <summary>
    /// The MotionEventReport message: the same fields as EventReport.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlRootAttribute(ElementName="MotionEventReport", Namespace="http://schema.selbevia.com/2008/TORBERIASchema")]
    public partial class ReportMotionEventRequest : ReportEventRequest {
    }
    
    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlRootAttribute(ElementName="MotionEventReply", Namespace="http://schema.selbevia.com/2008/TORBERIASchema")]
    public partial class ReportMotionEventResponse {
    }
}
