namespace schema.selbevia.com._2008.TORBERIASchema {
    
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schema.selbevia.com/2008/TORBERIASchema")]
    [System.SerializableAttribute()]
    public enum CameraState {
        
        /// <remarks/>
        Disabled,
        
        /// <remarks/>
        Enabled,
        
        /// <remarks/>
        Online,
        
        /// <remarks/>
        Failed,
        
        /// <remarks/>
        NotConnected,
    }
}
