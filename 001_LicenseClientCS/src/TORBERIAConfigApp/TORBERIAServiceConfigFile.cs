/*
 * Holds the service configuration as a lazily created singleton whose values come from an XML file
 * under the common application data folder. The constructor sets defaults and Instance then calls
 * Read, which deserializes the file-format types from DataConfig and maps them into this class's
 * shapes, turning each base64 "user:password" string into separate username and password fields.
 * Save performs the reverse mapping and overwrites the file. Read and Save serialize on one lock,
 * and Read runs only once, when the instance is first created.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Xml.Serialization;

namespace TORBERIAConfigApp
{
    class TORBERIAServiceConfigFile
    {
        /// <summary>
        /// The first call builds the instance and loads the file; later calls return it without
        /// reading again, so changes to the file on disk are not seen until the process starts
        /// over.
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

        public int ServicePort { get; set; }
        public UserAccount ConfigKey { get; set; }
        public UserAccount ActionKey { get; set; }
        public List<VideoServerConfigData> Servers { get; set; }

        public List<NetboxServer> NetBoxs { get; private set; } = new List<NetboxServer>();
        public RecordingOption Recording { get; set; }
        private TORBERIAServiceConfigFile()
        {
            // CommonApplicationData is machine-wide, so every account on the machine resolves the
            // same path; the folder is created on first use.
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Elmebex\\S2Netbox");
            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }
            filepath = Path.Combine(folder, TORBERIAServiceConfigFile.filename);
            Trace.WriteLine(filepath);
            //Initial Config
            Servers = new List<VideoServerConfigData>();
            ServicePort = 3010;
            // Defaults used when the file has no key; a key that does not decode as
            // "user:password" leaves an empty account (see Read).
            ConfigKey = new UserAccount { Username = "s2v1adm", Password = "<config-password>" };
            ActionKey = new UserAccount { Username = "s2v1user", Password = "<action-password>" };
            Recording = new RecordingOption();
        }

        private static TORBERIAServiceConfigFile instance;
        private const string filename = "ovidserviceconfig.xml";
        private string filepath = "";
        /// <summary>
        /// Guards Read and Save against each other on this instance; each runs its whole operation
        /// inside the lock.
        /// </summary>
        private object objLock = new object();

        private void Read()
        {
            lock (objLock)
            {
                // With no file nothing changes and the constructor defaults stay in effect.
                if (File.Exists(filepath))
                {
                    var reader = new StreamReader(filepath);
                    try
                    {
                        var serializer = new XmlSerializer(typeof(TORBERIAServiceConfig));
                        // Fields absent from the XML keep the values set by
                        // TORBERIAServiceConfig's constructor, such as port 3010 and empty lists.
                        TORBERIAServiceConfig serverconfig = (TORBERIAServiceConfig)serializer.Deserialize(reader);

                        ServicePort = serverconfig.ServicePort;
                        // Blank keys, including the empty ones Save writes when a username is
                        // blank, leave the default account untouched.
                        if (!string.IsNullOrWhiteSpace(serverconfig.ConfigKey))
                        {
                            ConfigKey.Username = "";
                            ConfigKey.Password = "";
                            // Invalid base64 throws FormatException, which jumps to the catch
                            // below and skips every later field, so ServicePort may be loaded
                            // while servers and recording options are not.
                            var encodedDataAsBytes = Convert.FromBase64String(serverconfig.ConfigKey);
                            var credential = Encoding.UTF8.GetString(encodedDataAsBytes);
                            // Only the first ':' splits, so a password may contain ':'.
                            var items = credential.Split(new[] { ':' }, 2);
                            if (items.Length == 2)
                            {
                                ConfigKey.Username = items[0];
                                ConfigKey.Password = items[1];
                            }
                        }

                        if (!string.IsNullOrWhiteSpace(serverconfig.ActionKey))
                        {
                            ActionKey.Username = "";
                            ActionKey.Password = "";
                            var encodedDataAsBytes = Convert.FromBase64String(serverconfig.ActionKey);
                            var credential = Encoding.UTF8.GetString(encodedDataAsBytes);
                            var items = credential.Split(new[] { ':' }, 2);
                            if (items.Length == 2)
                            {
                                ActionKey.Username = items[0];
                                ActionKey.Password = items[1];
                            }
                        }

                        // Clearing first means the file replaces the list rather than adding to
                        // it.
                        Servers.Clear();
                        foreach (var gateway in serverconfig.Servers)
                        {
                            VideoServerConfigData cfg = new VideoServerConfigData();

                            cfg.hostname = gateway.hostname;
                            // A recorder with no credential keeps null username and password.
                            if (!string.IsNullOrWhiteSpace(gateway.Credential))
                            {
                                var encodedDataAsBytes = Convert.FromBase64String(gateway.Credential);
                                var credential = Encoding.UTF8.GetString(encodedDataAsBytes);
                                var items = credential.Split(new[] { ':' }, 2);
                                if (items.Length == 2)
                                {
                                    cfg.username = items[0];
                                    cfg.password = items[1];
                                }
                            }
                            cfg.port = gateway.port;
                            Servers.Add(cfg);
                            Trace.WriteLine($"\tVideo Recorder={cfg.hostname}:{cfg.port}");
                        }

                        NetBoxs.Clear();
                        NetBoxs.AddRange(serverconfig.Netboxs);

                        if (serverconfig.Recording != null)
                        {
                            Recording = serverconfig.Recording;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Failures are only traced, and because nothing escapes this catch, the
                        // Close below runs on both paths.
                        Trace.WriteLine(ex);
                    }
                    reader.Close();
                }
            }
        }
        /// <summary>
        /// Builds a fresh file record from the current values and writes it over the file; errors
        /// from serialization or file access are not caught here and reach the caller.
        /// </summary>
        public void Save()
        {
            lock (objLock)
            {
                TORBERIAServiceConfig data = new TORBERIAServiceConfig();

                data.ServicePort = ServicePort;

                // Example: Username "adm" with Password "p:1" is stored as the base64 of
                // "adm:p:1"; a blank username stores nothing, so the next Read keeps the default
                // account.
                if (!string.IsNullOrWhiteSpace(ConfigKey.Username))
                {
                    string credential = ConfigKey.Username + ":" + ConfigKey.Password;
                    var plainTextBytes = Encoding.UTF8.GetBytes(credential);
                    string asBase64String = Convert.ToBase64String(plainTextBytes);
                    data.ConfigKey = asBase64String;
                }

                if (!string.IsNullOrWhiteSpace(ActionKey.Username))
                {
                    string credential = ActionKey.Username + ":" + ActionKey.Password;
                    var plainTextBytes = Encoding.UTF8.GetBytes(credential);
                    string asBase64String = Convert.ToBase64String(plainTextBytes);
                    data.ActionKey = asBase64String;
                }

                foreach (var gateway in Servers)
                {
                    // ReplyToHostname is defaulted on the in-memory entry only; the file record
                    // has no such field, so it is not written.
                    if (string.IsNullOrWhiteSpace(gateway.ReplyToHostname))
                    {
                        gateway.ReplyToHostname = gateway.hostname;
                    }
                    VideoServerConfig cfg = new VideoServerConfig();
                    cfg.hostname = gateway.hostname;
                    //only add credential in case of username is not empty
                    if (!string.IsNullOrWhiteSpace(gateway.username))
                    {
                        string credential = gateway.username + ":" + gateway.password;
                        var plainTextBytes = Encoding.UTF8.GetBytes(credential);
                        string asBase64String = Convert.ToBase64String(plainTextBytes);
                        cfg.Credential = asBase64String;
                    }
                    cfg.port = gateway.port;
                    data.Servers.Add(cfg);
                }
                data.Netboxs.AddRange(NetBoxs);
                // The file record shares the same RecordingOption object as this instance.
                data.Recording = Recording;
                WriteXML(typeof(TORBERIAServiceConfig), data);
            }
        }
        
        private void WriteXML(Type type, Object data)
        {
            // File.Create truncates an existing file before the serializer writes, so the output
            // replaces the old contents entirely.
            using (var stream = File.Create(filepath))
            {
                var serializer = new XmlSerializer(type);
                serializer.Serialize(stream, data);
                stream.Close();
            }
        }
    }
}
