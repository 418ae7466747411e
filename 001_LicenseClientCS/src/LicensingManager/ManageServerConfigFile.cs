/*
 * Keeps the list of license server hosts as an IList of strings backed by an XML file in a fixed
 * subfolder of the common application data folder. The constructor only builds the path and
 * creates the folder. Read loads the hosts and Save writes them back with XmlSerializer through
 * the ManageServerConfigure type. Every list operation takes the same lock, so reads, saves and
 * edits do not interleave. GetInstance offers a shared instance that is read once, while other
 * callers create their own and call Read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace LicensingManager
{

    class ManageServerConfigFile : IList<string>
    {
        /// <summary>
        /// File name joined to the folder path that the constructor builds.
        /// </summary>
        private const string filename = "licserver.cfg";
        private string filepath = "";

        private bool _IsReadOnly = false;

        private object objLock = new object();

        /// <summary>
        /// Set by GetInstance; instances made with new are separate and not shared.
        /// </summary>
        private static ManageServerConfigFile _Instance = null;

        public int Count
        {
            get
            {
                int value = 0;
                lock (objLock)
                {
                    value = _Hosts.Count;
                }
                return value;
            }
        }

        public bool IsReadOnly { get { return _IsReadOnly; } }

        public string this[int index]
        {
            get
            {
                string result = "";
                lock (objLock)
                {
                    // An index at or past Count returns an empty string instead of throwing.
                    if (_Hosts.Count > index)
                    {
                        result = _Hosts[index];
                    }
                }
                return result;
            }
            set
            {
                lock (objLock)
                {
                    // The setter has no range check, so an index at or past Count throws from the
                    // list.
                    _Hosts[index] = value;
                }
            }
        }


        /// <summary>
        /// Every member that touches this list does so under objLock.
        /// </summary>
        private List<string> _Hosts = new List<string>();

        public ManageServerConfigFile()
        {
            // Creates the folder if needed so that a later Save can create the file there.
            string fileFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Elmebex\\S2Netbox");
            if (!Directory.Exists(fileFolder))
            {
                Directory.CreateDirectory(fileFolder);
            }
            filepath = Path.Combine(fileFolder, filename);
            System.Diagnostics.Trace.WriteLine(filepath);

        }

        /// <summary>
        /// Reads the file only when the instance is first created; later calls return the same list
        /// without rereading.
        /// </summary>
        public static ManageServerConfigFile GetInstance()
        {
            if (_Instance == null)
            {
                _Instance = new ManageServerConfigFile();
                _Instance.Read();
            }
            return _Instance;
        }

        public void Read()
        {
            lock (objLock)
            {
                // A missing file leaves the current hosts as they are.
                if (File.Exists(filepath))
                {
                    using (StreamReader reader = new StreamReader(filepath))
                    {
                        try
                        {
                            var serializer = new XmlSerializer(typeof(ManageServerConfigure));
                            var data = (ManageServerConfigure)serializer.Deserialize(reader);
                            // The list is cleared only after deserialization succeeds, so a
                            // malformed file keeps the previous hosts and just traces the error.
                            _Hosts.Clear();
                            _Hosts.AddRange(data.Hosts);
                        }
                        catch (Exception e)
                        {
                            System.Diagnostics.Trace.WriteLine("ManageServerConfigFile Read: " + e.ToString());
                        }
                        finally
                        {
                            reader.Close();
                        }
                    }
                }
                //add test uri default.
                if (_Hosts.Count == 0)
                {
                    // Whenever the list is still empty here, e.g. on a first run with no file, it
                    // gets the one local default host, so Count is at least 1 after Read.
                    _Hosts.Add("localhost:7111");
                }
            }
        }

        public void Save()
        {
            lock (objLock)
            {
                // Writes the whole current list, replacing the file's previous contents.
                ManageServerConfigure data = new ManageServerConfigure();
                data.Hosts.AddRange(_Hosts);
                WriteXML(typeof(ManageServerConfigure), data);
            }
        }

        void WriteXML(Type type, object data)
        {
            try
            {
                // File.Create truncates the file; if Serialize then throws, the file can be left
                // partial, and the error is traced and passed on to the caller.
                using (FileStream fs = File.Create(filepath))
                {
                    var serializer = new XmlSerializer(type);
                    serializer.Serialize(fs, data);
                }
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine("ManageServerConfigFile WriteXML: " + e.ToString());
                throw;
            }
        }

        public Int32 IndexOf(string item)
        {
            int result = -1;
            lock (objLock)
            {
                result = _Hosts.IndexOf(item);
            }
            return result;
        }

        public void Insert(int index, string item)
        {
            lock (objLock)
            {
                _Hosts.Insert(index, item);
            }
        }

        public void RemoveAt(int index)
        {
            lock (objLock)
            {
                // An index at or past Count is ignored instead of throwing.
                if (_Hosts.Count > index)
                {
                    _Hosts.RemoveAt(index);
                }
            }
        }

        public void Add(string item)
        {
            lock (objLock)
            {
                _Hosts.Add(item);
            }
        }

        public void Clear()
        {
            lock (objLock)
            {
                _Hosts.Clear();
            }
        }

        public Boolean Contains(string item)
        {
            bool result = false;
            lock (objLock)
            {
                result = _Hosts.Contains(item);
            }
            return result;
        }

        public void CopyTo(string[] array, Int32 arrayIndex)
        {
            lock (objLock)
            {
                _Hosts.CopyTo(array, arrayIndex);
            }
        }

        public Boolean Remove(string item)
        {
            bool result = false;
            lock (objLock)
            {
                result = _Hosts.Remove(item);
            }
            return result;
        }

        public IEnumerator<string> GetEnumerator()
        {
            IEnumerator<string> result;
            lock (objLock)
            {
                // Only obtaining the enumerator is locked; iteration runs outside the lock, and
                // List's enumerator throws InvalidOperationException if the list changes
                // meanwhile.
                result = (IEnumerator<string>)_Hosts.GetEnumerator();
            }
            return result;
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            IEnumerator<string> result;
            lock (objLock)
            {
                // Same as the generic version, returned through the non-generic interface.
                result = (IEnumerator<string>)_Hosts.GetEnumerator();
            }
            return result;
        }
    }
}
