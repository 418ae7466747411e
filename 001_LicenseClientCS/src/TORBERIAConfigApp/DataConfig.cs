using System.Collections.Generic;
using System.Xml.Serialization;

namespace TORBERIAConfigApp
{
    /// <summary>
    /// Root object stored in the shared XML file; property names become element names, so renaming
    /// one breaks files already written.
    /// </summary>
    public class TORBERIAServiceConfig
    {
        /// <summary>
        /// XmlSerializer needs this parameterless constructor; the defaults here survive for any
        /// element missing from the file.
        /// </summary>
        public TORBERIAServiceConfig()
        {
            Servers = new List<VideoServerConfig>();
            ServicePort = 3010;
            // Empty key means no credential; the reader skips blank keys and keeps its own
            // defaults.
            ConfigKey = "";
            ActionKey = "";
            Recording = new RecordingOption();
            Netboxs = new List<NetboxServer>();
        }
        public int ServicePort { get; set; }
        public string ConfigKey { get; set; }
        public string ActionKey { get; set; }
        public List<VideoServerConfig> Servers { get; set; }
        public List<NetboxServer> Netboxs { get; set; }
        public RecordingOption Recording { get; set; }
    }

    /// <summary>
    /// On-disk form of a recorder entry: the credential stays Base64 encoded, while
    /// VideoServerConfigData holds it split into username and password.
    /// </summary>
    public class VideoServerConfig
    {
        //IP address of the video recorder
        public string hostname { get; set; }
        //Credential:$"{username}:{password}" encoded in base64
        public string Credential { get; set; }
        
        //media streaming port of the video recorder
        public int port { get; set; }
    }

    public class VideoServerSubAccess
    {
        public string Credential { get; set; }

        //media streaming port of the video recorder
        public int port { get; set; }

        //trigger port of the video recorder
        public int triggerPort { get; set; }
    }
    public class NetboxServer
    {
        public string EventServiceAddress { get; set; }
        public string VideoAccessAddress { get; set; }
        public string RemoteAddress { get; set; }
    }
    public class UserAccount
    {
        public string Username { get; set; }
        public string Password { get; set; }
    }
    /// <summary>
    /// In-memory form of a recorder entry that the settings tool edits; ReplyToHostname is not
    /// written to the file.
    /// </summary>
    public class VideoServerConfigData
    {
        //IP address or hostname of the TORBERIA to reply
        public string ReplyToHostname { get; set; }
        //IP address or hostname of the video recorder
        public string hostname { get; set; }
        public string username { get; set; }
        public string password { get; set; }
        //media streaming port of the video recorder
        public int port { get; set; }
    }

    /// <summary>
    /// Defaults apply both to new files and to files with no Recording element.
    /// </summary>
    public class RecordingOption
    {
        public RecordingOption() 
        {// set the default value
            RecordOnOff = true;
            GenericEvent = true;
            Bookmark = false;
            StartEvent = "start record";
            StopEvent = "stop record";
        }
        public bool RecordOnOff { get; set; }
        public bool GenericEvent { get; set; }
        public string StartEvent { get; set; }
        public string StopEvent { get; set; }
        public bool Bookmark { get; set; }
        public string NamePrefix { get; set; }
        public string NameSuffix { get; set; }
    }
}
