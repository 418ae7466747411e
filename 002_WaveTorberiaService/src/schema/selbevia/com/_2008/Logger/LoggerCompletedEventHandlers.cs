namespace schema.selbevia.com._2008.Logger {
    
    
    /// <remarks/>
    public delegate void ReportMotionEventCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    /// <remarks/>
    public delegate void ReportEventCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
}
