namespace schema.selbevia.com._2008.TORBERIASchema{
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schema.selbevia.com/2008/TORBERIASchema")]
    [System.SerializableAttribute()]
    public enum TORBERIAEventReasonCode {
        
        /// <remarks/>
        motion,
        
        /// <remarks/>
        failure,
        
        /// <remarks/>
        online,
        
        /// <remarks/>
        recordingid,
        
        /// <remarks/>
        offline,
        
        /// <remarks/>
        notify,
        
        /// <remarks/>
        loginfo,
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schema.selbevia.com/2008/TORBERIASchema")]
    [System.SerializableAttribute()]
    public enum RecordActionCode {
        
        /// <remarks/>
        start,
        
        /// <remarks/>
        stop,
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schema.selbevia.com/2008/TORBERIASchema")]
    [System.SerializableAttribute()]
    public enum PTZRepositionTypeCode {
        
        /// <remarks/>
        none,
        
        /// <remarks/>
        relative,
        
        /// <remarks/>
        absolute,
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schema.selbevia.com/2008/TORBERIASchema")]
    [System.SerializableAttribute()]
    public enum YesNoOrBool {
        
        /// <remarks/>
        @false = 0,
        
        /// <remarks/>
        @true,
        
        /// <remarks/>
        no,
        
        /// <remarks/>
        yes,
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schema.selbevia.com/2008/TORBERIASchema")]
    [System.SerializableAttribute()]
    public enum protoVersion {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("torberia/1.1")]
        torberia11,
    }
}
