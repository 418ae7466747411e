/*
 * Keeps the service settings in a lazily created singleton that loads an XML file from a folder
 * under the common application data directory, creating the folder when needed.
 * TORBERIAServiceConfig and its member classes form the serialized shape. Credentials are stored
 * as Base64 of UTF-8 "name:password": Read decodes them into UserAccount and VideoServerAccess
 * objects, and Save encodes them again. Read and Save lock the same object, so on one instance a
 * save cannot run while a load is in progress. Constructor defaults remain when the file is absent
 * or omits a key or the recording options.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using Utility.Debug;

namespace WaveTorberiaService
{
    /// <summary>
    /// XmlSerializer runs this constructor before filling the object, so a scalar element missing
    /// from the file keeps the default set here, such as port 3010 and empty key strings.
    /// </summary>
    public class TORBERIAServiceConfig
    {
        public TORBERIAServiceConfig()
        {
            Servers = new List<VideoServerConfig>();
            ServicePort = 3010;
            ConfigKey = "";
            ActionKey = "";
            Recording = new RecordingOption();
            Netboxs = new List<NetboxServer>();
        }

        public int ServicePort { get; set; }
        /// <summary>
        /// Base64 of UTF-8 "username:password"; left empty when the account has a blank user name
        /// on Save.
        /// </summary>
        public string ConfigKey { get; set; }
        public string ActionKey { get; set; }
        public List<VideoServerConfig> Servers { get; set; }

        public List<NetboxServer> Netboxs { get; set; }

        public RecordingOption Recording { get; set; }
    }

    public class VideoServerConfig
    {
        public string hostname { get; set; }

        /// <summary>
        /// Same Base64 name:password encoding as the keys; null when Save found a blank user name.
        /// </summary>
        public string Credential { get; set; }

        public int port { get; set; }
    }

    public class VideoServerSubAccess
    {
        public string Credential { get; set; }
        public int port { get; set; }
  
        public int triggerPort { get; set; }
        public VideoServerSubAccess() { }
    }

    public class NetboxServer
    {
        public string EventServiceAddress { get; set; }
        public string VideoAccessAddress { get; set; }
        public string RemoteAddress { get; set; }
    }

    /// <summary>
    /// 웹서비스 계정
    /// </summary>
    public class UserAccount
    {
        public string Username { get; set; }
        public string Password { get; set; }
    }

    public class VideoServerConfigData
    {
        public string hostname { get; set; }
        public string username { get; set; }
        public string password { get; set; }
        public int port { get; set; }
    }
    public class RecordingOption
    {
        /// <summary>
        /// Defaults enable RecordOnOff and GenericEvent, disable Bookmark and set the start and
        /// stop event texts; NamePrefix and NameSuffix stay null.
        /// </summary>
        public RecordingOption()
        {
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




    /// <summary>
    /// 서비스 초기화 및 종료
    /// </summary>
    /// 
    class TORBERIAServiceConfigFile
    {
        /// <summary>
        /// 서비스용 Port
        /// 웹서비스 api용 Port
        /// </summary>
        public int ServicePort { get; set; }

        /// <summary>
        /// 설정용 <- 일단 Live서비스와 Record는 하나의 키로 공유한다
        /// </summary>
        public UserAccount ConfigKey { get; set; }


        /// <summary>
        /// 동작 <- 일단 Live서비스와 Record는 하나의 키로 공유한다
        /// </summary>
        public UserAccount ActionKey { get; set; }

        /// <summary>
        /// Full path of the settings file, fixed by the constructor.
        /// </summary>
        private string filepath = "";

        /// <summary>
        /// Serializes Read and Save on this instance.
        /// </summary>
        object objLock = new object();

        public List<NetboxServer> NetBoxs
        {
            // The setter is private; Read empties and refills this same list, so callers change it
            // in place.
            get;
            private set;
        } = new List<NetboxServer>();
        /*
         * File APIs:
         * 
         * Instance() = Global variable instance to access.
         * Read() = load from file system.
         * Save() = save at file system.
         */

        /// <summary>
        /// 비디오서버 access token array
        /// </summary>
        public VideoSererAccessCollection VideoAccessTokens
        {
            // Rebuilt from the file's server entries on each Read; TorberiaService reads it with
            // SingleOrDefault.
            get;
            private set;
        } = new VideoSererAccessCollection();

        /// <summary>
        /// Created once by Instance; later calls return the same object without rereading the file.
        /// </summary>
        static TORBERIAServiceConfigFile instance;
        const string filename = "ovidserviceconfig.xml";

        /// <summary>
        /// Creates the settings folder when it does not exist, fixes the file path and sets
        /// built-in defaults. Read later overwrites these with what the file holds. The ConfigKey
        /// and ActionKey objects are kept, and Read changes only their fields.
        /// </summary>
        private TORBERIAServiceConfigFile()
        {
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Elmebex\\S2Netbox");
            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }
            filepath = Path.Combine(folder, filename);

            System.Diagnostics.Trace.WriteLine(filepath);

            ServicePort = 3010;
            ConfigKey = new UserAccount() { Username = "s2v1adm", Password = "CONFIG_PASSWORD_PLACEHOLDER" };
            ActionKey = new UserAccount() { Username = "s2v1user", Password = "ACTION_PASSWORD_PLACEHOLDER" };
            Recording = new RecordingOption();
        }

        /// <summary>
        /// The first call constructs the instance and reads the file; a read error is traced and
        /// leaves the defaults in place.
        /// </summary>
        public static TORBERIAServiceConfigFile Instance()
        {
            if (instance == null)
            {
                instance = new TORBERIAServiceConfigFile();
                instance.Read();
            }

            return instance;
        }

        /// <summary>
        /// Starts at the constructor default; Read replaces it only when the file has recording
        /// options, and Save writes the current object.
        /// </summary>
        public RecordingOption Recording { get; set; }
        
        /// <summary>
        /// load from system file
        /// </summary>
        private void Read()
        {
            // Does nothing when the file does not exist. Any error while deserializing or decoding
            // is traced and ends the load at that point. Values set before the failure keep their
            // new contents, and later ones keep their old ones.
            lock (objLock)
            {
                if (File.Exists(filepath))
                {
                    StreamReader reader = new StreamReader(filepath);
                    try
                    {
                        XmlSerializer xmlSerializer = new XmlSerializer(typeof(TORBERIAServiceConfig));
                        var store = (TORBERIAServiceConfig)xmlSerializer.Deserialize(reader);

                        // A missing ServicePort element deserializes to the TORBERIAServiceConfig
                        // default of 3010.
                        ServicePort = store.ServicePort;

                        if (!string.IsNullOrWhiteSpace(store.ConfigKey))
                        {
                            // The account is cleared before decoding. Only the first ':' splits
                            // name from password, so a password may contain ':'; a value without
                            // ':' leaves both fields empty.
                            ConfigKey.Username = "";
                            ConfigKey.Password = "";
                            // Text that is not valid Base64 throws FormatException, which ends the
                            // load. For example, the encoded text "op:a:b" splits into user "op"
                            // and password "a:b".
                            byte[] decoded = System.Convert.FromBase64String(store.ConfigKey);
                            string[] parts = Encoding.UTF8.GetString(decoded).Split(new[] { ':' }, 2);
                            if (parts.Length == 2)
                            {
                                ConfigKey.Username = parts[0];
                                ConfigKey.Password = parts[1];
                            }
                        }
                        if (!string.IsNullOrWhiteSpace(store.ActionKey))
                        {
                            // ActionKey follows the same clear-then-decode rules as ConfigKey.
                            ActionKey.Username = "";
                            ActionKey.Password = "";
                            byte[] decoded = System.Convert.FromBase64String(store.ActionKey);
                            string[] parts = Encoding.UTF8.GetString(decoded).Split(new[] { ':' }, 2);
                            if (parts.Length == 2)
                            {
                                ActionKey.Username = parts[0];
                                ActionKey.Password = parts[1];
                            }
                        }

                        // Cleared before refilling so a reread does not duplicate servers.
                        VideoAccessTokens.Clear();

                        foreach (VideoServerConfig vs in store.Servers)
                        {
                            //CommunicationController 로 전달하여 TokenInfo 에 기재
                            var accessToken = new VideoServerAccess();
                            accessToken.hostname = vs.hostname;
                            // A server with no credential, or one whose decoded text has no ':',
                            // gets no username or password here.
                            if (!string.IsNullOrWhiteSpace(vs.Credential))
                            {
                                byte[] decoded = System.Convert.FromBase64String(vs.Credential);
                                string[] parts = Encoding.UTF8.GetString(decoded).Split(new[] { ':' }, 2);
                                if (parts.Length == 2)
                                {
                                    accessToken.username = parts[0];
                                    accessToken.password = parts[1];
                                }
                            }
                            accessToken.port = vs.port;

                            VideoAccessTokens.Add(accessToken);
                            Log.TraceLog(string.Format("Video Recorder={0}:{1}", accessToken.hostname, accessToken.port));
                        }

                        NetBoxs.Clear();
                        // The file's Netbox entries replace the current ones inside the existing
                        // list, so holders of NetBoxs see the new contents.
                        NetBoxs.AddRange(store.Netboxs);
                        // A file without Recording leaves the property unchanged, at the
                        // constructor's default on a first load.
                        if(store.Recording != null) Recording = store.Recording;
                    }
                    catch (Exception e)
                    {
                        Log.TraceLog(e);
                    }
                    finally
                    {
                        reader.Close();
                    }
                }
            }
        }

        /// <summary>
        ///  save to system file
        /// </summary>
        public void Save()
        {
            lock (objLock)
            {
                // Builds a fresh TORBERIAServiceConfig from the current state and overwrites the
                // file. A key with a blank user name is written as an empty string, so the next
                // Read keeps the default for it. Servers with a blank hostname are not written.
                TORBERIAServiceConfig store = new TORBERIAServiceConfig();

                store.ServicePort = this.ServicePort;

                if (!string.IsNullOrWhiteSpace(ConfigKey.Username))
                {
                    // For example, user "op" with password "x" is stored as Base64 of "op:x",
                    // which Read splits at the first ':' back into the same pair.
                    var key = ConfigKey.Username + ":" + ConfigKey.Password;
                    store.ConfigKey = System.Convert.ToBase64String(Encoding.UTF8.GetBytes(key));

                }
                if (!string.IsNullOrWhiteSpace(ActionKey.Username))
                {
                    var key = ActionKey.Username + ":" + ActionKey.Password;
                    store.ActionKey = System.Convert.ToBase64String(Encoding.UTF8.GetBytes(key));
                }

                foreach (VideoServerAccess videoServer in this.VideoAccessTokens)
                {
                    if (!string.IsNullOrWhiteSpace(videoServer.hostname))
                    {
                        VideoServerConfig vs = new VideoServerConfig();
                        vs.hostname = videoServer.hostname;
                        if (!string.IsNullOrWhiteSpace(videoServer.username))
                        {
                            var key = videoServer.username + ":" + videoServer.password;
                            vs.Credential = System.Convert.ToBase64String(Encoding.UTF8.GetBytes(key));
                        }
                        vs.port = videoServer.port;
                        store.Servers.Add(vs);
                    }
                }

                store.Netboxs.AddRange(NetBoxs);
                store.Recording = Recording;
                WriteXML(typeof(TORBERIAServiceConfig), store);
            }
        }

        private void WriteXML(Type type, object data)
        {
            // File.Create empties any existing file before serialization starts; serialization
            // errors are traced, not rethrown, and the stream is closed either way.
            FileStream fs = File.Create(filepath);
            try
            {
                XmlSerializer xmlSerializer = new XmlSerializer(type);
                xmlSerializer.Serialize(fs, data);
            }
            catch (Exception e)
            {
                Log.TraceLog(e);
            }
            finally
            {
                fs.Close();
            }
        }
    }
}
