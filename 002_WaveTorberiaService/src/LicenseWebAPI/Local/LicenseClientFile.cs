/*
 * Keeps a process-wide list of license check records for one product and stores it as XML in a
 * shared file under the common application data folder, where other products' records may also
 * live. Read loads the file and keeps only entries with the matching ProductCode. Save re-reads
 * the file, swaps that product's entries for the in-memory list and writes it all back, so other
 * entries are kept. List operations run under objLock, and enumeration returns copies. IsExpired
 * and StatusMessage derive status from entry statuses, the Created date, LastUpdate and the
 * handler's FailCount.
 */
using LicenseClientCS.Local;
using LicenseWebAPI.Controllers.Models;
using Utility.Debug;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.IO;
using LicenseClientCS;

namespace LicenseWebAPI.Local
{
    /// <summary>
    /// Acts as an IList of LicenseCheckInfo backed by a private List, and saves its contents to
    /// disk when disposed.
    /// </summary>
    internal class LicenseClientFile : IList<LicenseCheckInfo>, IDisposable
    {
        /// <summary>
        /// The single shared instance, created on the first GetInstance call.
        /// </summary>
        private static LicenseClientFile _Instance = null;

        /// <summary>
        /// The first call builds the instance and fills it from the file through Read. Later calls
        /// return that same object and do not read the file again.
        /// </summary>
        public static LicenseClientFile GetInstance()
        {
            if (_Instance == null)
            {
                _Instance = new LicenseClientFile();
                _Instance.Read();
            }

            return _Instance;
        }


        /// <summary>
        /// Guards Licenses and the file access inside Read and Save, so list changes and the file
        /// merge do not interleave.
        /// </summary>
        private object objLock = new object();
        private string filepath = "";

        /// <summary>
        /// After Read, this holds only entries whose ProductCode matches the product constant.
        /// Entries added later through Add or Insert are not filtered.
        /// </summary>
        private List<LicenseCheckInfo> Licenses = new List<LicenseCheckInfo>();
        private const string filename = "licclientinfo.lic";

        public int Count
        {
            get {
                Log.DebugLog("Count Get");
                int nRet = 0;
                lock (objLock)
                {
                    nRet = this.Licenses.Count;
                }
                return nRet; 
            }
        }

        /// <summary>
        /// 모든 라이선스가 LicenseClientStatus.Expired 이면 만료로 판단, 아니면 만료되지 않음.
        /// 단 초기에 Licenses에 정보가 없으면 _Created 기준으로 DemoMaxDays 초과 시 만료.
        /// </summary>
        public bool IsExpired()
        {
            // Starts as true, so an empty list whose demo period has run out falls through and
            // stays expired.
            bool expired = true;
            int nExpired = 0;
            int nActivated = 0;
            int nNotStatus = 0;
            lock (objLock)
            {
                foreach (LicenseCheckInfo license in Licenses)
                {
                    if (license.LicenseStatus == LicenseClientStatus.Expired.ToString())
                    {
                        nExpired++;
                    }
                    else if (license.LicenseStatus == LicenseClientStatus.Activated.ToString())
                    {
                        nActivated++;
                    }
                    else
                    {
                        nNotStatus++;
                    }
                }
                // With no entries, the demo period decides. For example, if DemoMaxDays were 30
                // and Created were 5 days ago, Created plus 30 days is still ahead of now, so the
                // result is not expired.
                if (this.Licenses.Count == 0)
                {
                    if (this.Created.Date == DateTime.UtcNow.Date) //처음 생성한 일자와 같으면 만료 아님, 
                    {
                        expired = false;
                    }
                    else
                    {
                        if (Created.AddDays(LicenseClientDefine.DemoMaxDays) > DateTime.UtcNow)
                        {
                            expired = false;
                        }

                    }
                }
                else if (Licenses.Count == nExpired)
                {
                    expired = true;
                }
                else
                {
                    expired = false;
                }

                //강제로 LICENSE를 EXPIRE하도록 하기 위해서 LastUpdate > 10분 && FailCount > 10 로 설정함.
                if (!expired)
                {
                    int failCount = LicenseClientHandler.Instnace().FailCount;
                    int interval = LicenseClientHandler.Instnace().IntervalSec;

                    if ((DateTime.UtcNow - this.LastUpdate.Date).TotalMinutes >=10 && failCount>10)
                    {
                        expired = true;
                    }
                }
            }
            Log.DebugLog("IsExpired={0}", expired);
            return expired;
        }

        /// <summary>
        /// Builds a user-facing text from only those entries whose ProductCode matches the product
        /// constant. It returns an empty string when no branch sets a message.
        /// </summary>
        public string StatusMessage()
        {
            int nExpired = 0;
            int nActivated = 0;
            int nNotStatus = 0;
            string retMessage = "";

            foreach (var license in this.Licenses)
            {
                if (license.ProductCode == LicenseClientCS.S2NetboxApp.ProductCode)
                {
                    if (license.LicenseStatus == LicenseClientStatus.Expired.ToString())
                    {
                        nExpired++;
                    }
                    else if (license.LicenseStatus == LicenseClientStatus.Activated.ToString())
                    {
                        nActivated++;
                    }
                    else
                    {
                        nNotStatus++;
                    }
                }
            }

            // An empty list reports the demo end date, Created plus DemoMaxDays. It compares that
            // date against local DateTime.Now, not UtcNow.
            if (this.Licenses.Count == 0)
            {
                string msg = "";

                DateTime endDate = Created.AddDays(LicenseClientDefine.DemoMaxDays);
                if (DateTime.Now > endDate)
                {
                    msg = "No activated license This software is expired by " + endDate.ToShortDateString();
                    retMessage = msg;
                }
                else
                {
                    msg = "No activated license This software will be expired by " + endDate.ToShortDateString();
                    retMessage = msg;
                }

                int failCount = LicenseClientHandler.Instnace().FailCount;
                int interval = LicenseClientHandler.Instnace().IntervalSec;
                var diff = DateTime.UtcNow - this.LastUpdate.Date;
                // Uses the same failure override as IsExpired and adds a new line before the
                // notice when a demo message already exists.
                if (diff.TotalMinutes >= 10 && failCount > 10)
                {
                    msg = (string.IsNullOrWhiteSpace(msg) ? "" : msg + Environment.NewLine) + string.Format("License update required. The License expired.");
                    retMessage = msg;
                }
            }
            else if (nActivated > 0)
            {
                var license = Licenses.FirstOrDefault(x => x.LicenseStatus == LicenseClientStatus.Activated.ToString());

                string msg = "";
                int failCount = LicenseClientHandler.Instnace().FailCount;
                int interval = LicenseClientHandler.Instnace().IntervalSec;
                var diff = DateTime.UtcNow - this.LastUpdate.Date;
                if (diff.TotalMinutes >= 10 && failCount > 10)
                {
                    msg = (string.IsNullOrWhiteSpace(msg) ? "" : msg + Environment.NewLine) + string.Format("License update required. The License expired.");
                    retMessage = msg;
                }

            }
            else if (nExpired > 0)
            {
                // Reports the ExpireDate of the first Expired entry in list order.
                var license = Licenses.FirstOrDefault(x => x.LicenseStatus == LicenseClientStatus.Expired.ToString());

                string msg = "No activated license This software is expired by " + license.ExpireDate;

                retMessage = msg;
            }
            else
            {
                var license = Licenses.FirstOrDefault();
            }


            return retMessage;
        }

        public bool IsReadOnly => false;

        /// <summary>
        /// The explicit interface indexer behaves like the public one. The getter returns null when
        /// the index is at or past Count, and the setter passes the index straight to List, so a
        /// bad index throws.
        /// </summary>
        LicenseCheckInfo IList<LicenseCheckInfo>.this[int index] {
            get {
                Log.DebugLog("this0 Get");
                LicenseCheckInfo info = null;
                lock (objLock)
                {
                    if (this.Licenses.Count > index)
                    {
                        info = this.Licenses[index];
                    }
                }
                return info;
            }
            set {
                Log.DebugLog("this0 Set");
                lock (objLock)
                {
                    this.Licenses[index] = value;
                }
            }
        }

        /// <summary>
        /// Both fields default to the moment of construction in UTC. Read replaces them with the
        /// values stored in the file when the file parses.
        /// </summary>
        private DateTime _Created = DateTime.UtcNow;
        private DateTime _LastUpdate = DateTime.UtcNow;



        /// <summary>
        /// Only builds the file path and creates the folder if it is missing. GetInstance must call
        /// Read afterwards to load any data.
        /// </summary>
        private LicenseClientFile()
        {
            Log.DebugLog("Construct");
            string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Elmebex");

            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            filepath = Path.Combine(path, filename);

        }
        /// <summary>
        /// Disposing writes the current list to the file through Save. Changes not saved before
        /// then exist only in memory.
        /// </summary>
        public void Dispose()
        {
            Log.DebugLog("Dispose");
            this.Save();
        }

        /// <summary>
        /// The getter returns null instead of throwing for an index at or past Count. A negative
        /// index still reaches List and throws.
        /// </summary>
        public LicenseCheckInfo this[int index]
        {
            get {
                Log.DebugLog("this1 Get");
                LicenseCheckInfo info = null;
                lock (objLock)
                {
                    if (this.Licenses.Count > index)
                    {
                        info = this.Licenses[index];
                    }
                }
                return info;
            }
            set {
                Log.DebugLog("this1 Set");
                lock (objLock)
                {
                    this.Licenses[index] = value;
                }
            }
        }

        /// <summary>
        /// Returns the first entry whose LicenseKey equals key, or null when there is none. There
        /// is no setter.
        /// </summary>
        public LicenseCheckInfo this[string key] {
            get {
                Log.DebugLog("this2 Get");
                LicenseCheckInfo info = null;
                lock (objLock)
                {
                    info = Licenses.FirstOrDefault((LicenseCheckInfo l) => l.LicenseKey == key);
                }
                return info;
            } }

        /// <summary>
        /// Returns a copy taken under the lock, so callers can iterate while other threads change
        /// the list.
        /// </summary>
        public IEnumerable<LicenseCheckInfo> GetEnumerable()
        {
            Log.DebugLog("GetEnumerable");
            List<LicenseCheckInfo> list = new List<LicenseCheckInfo>();

            lock (objLock)
            {
                list.AddRange(this.Licenses);
            }

            return list;
        }

        public ICollection<LicenseCheckInfo> GetCollection()
        {
            Log.DebugLog("GetCollection");
            List<LicenseCheckInfo> list = new List<LicenseCheckInfo>();

            lock (objLock)
            {
                list.AddRange(this.Licenses);
            }

            return list;
        }

        /// <summary>
        /// LicenseKey must be unique. A second entry with the same key throws
        /// LicenseScriptException with message 857. Adding does not save, so Save or Dispose must
        /// follow for the change to persist.
        /// </summary>
        public void Add(LicenseCheckInfo licenseFileInfo)
        {
            Log.DebugLog("Add");
            lock (objLock)
            {
                if (Licenses.FirstOrDefault(x => x.LicenseKey == licenseFileInfo.LicenseKey) != null)
                {
                    throw new LicenseClientCS.Local.LicenseScriptException(LicenseErrorHelper.GetInstance().Message(857));
                }

                this.Licenses.Add(licenseFileInfo);
            }

        }

        /// <summary>
        /// An index at or past Count is ignored silently instead of raising an error.
        /// </summary>
        public void RemoveAt(int index)
        {
            Log.DebugLog("RemoveAt");
            lock (objLock)
            {
                if (this.Licenses.Count > index)
                {
                    this.Licenses.RemoveAt(index);
                }
            }
        }

        /// <summary>
        /// Removes by reference equality, or by Equals if LicenseCheckInfo overrides it. It does
        /// nothing if the entry is absent.
        /// </summary>
        public void Delete(LicenseCheckInfo info)
        {
            Log.DebugLog("Delete1");
            lock (objLock)
            {
                this.Licenses.Remove(info);
            }
        }

        /// <summary>
        /// Removes only the first entry with this key. Add prevents duplicate keys, but Insert and
        /// the indexer setters do not check.
        /// </summary>
        public void Delete(string licenseKey)
        {
            Log.DebugLog("Delete2");
            lock (objLock)
            {
                LicenseCheckInfo info = Licenses.FirstOrDefault((LicenseCheckInfo x) => x.LicenseKey == licenseKey);
                if (info != null)
                {
                    Licenses.Remove(info);
                }
            }
        }

        public DateTime Created
        {
            get { return _Created; }
            set { _Created = value; }
        }
        public DateTime LastUpdate
        {
            get { return _LastUpdate; }
            set { _LastUpdate = value; }
        }


        /// <summary>
        /// If the file exists but fails to parse, the exception is logged and the list and
        /// timestamps stay as they were. If the file is missing, Save writes an initial file from
        /// the empty list and the constructor-time dates.
        /// </summary>
        private void Read()
        {
            Log.DebugLog("Read");
            lock (objLock)
            {
                if (File.Exists(filepath))
                {
                    StreamReader reader = new StreamReader(filepath);
                    try
                    {
                        XmlSerializer xmls = new XmlSerializer(typeof(LicenseClientResource));
                        LicenseClientResource info = (LicenseClientResource)xmls.Deserialize(reader);

                        // Other products' entries in the shared file are left out of the in-memory
                        // list.
                        var mine = info.Licenses.Where((LicenseCheckInfo x)=>x.ProductCode== S2NetboxApp.ProductCode).ToArray();
                        this.Licenses.Clear();
                        this.Licenses.AddRange(mine);
                        this._Created = info.Created;
                        DateTime lastUpdate =  info.LastUpdate;
                        this._LastUpdate = info.LastUpdate;
                    }
                    catch (Exception ex)
                    {
                        Log.TraceLog(ex.ToString());
                    }
                    finally
                    {
                        reader.Close();
                    }
                }
                else
                {
                    this.Save();
                }

                // Only matters if Licenses was replaced with null. The field is never set to null
                // in this class.
                if (this.Licenses == null)
                {
                    this.Licenses = new List<LicenseCheckInfo>();
                }

            }
        }

        /// <summary>
        /// Merges rather than overwrites, so other products' entries in the shared file are kept.
        /// The whole read-modify-write runs under objLock.
        /// </summary>
        public void Save()
        {
            Log.DebugLog("Save");

            lock (objLock)
            {
                LicenseClientResource client = null;
                if (File.Exists(filepath))
                {
                    StreamReader reader = new StreamReader(filepath);
                    try
                    {
                        XmlSerializer xmls = new XmlSerializer(typeof(LicenseClientResource));
                        client = (LicenseClientResource)xmls.Deserialize(reader);

                        // Removes this product's stored entries so that the in-memory list
                        // replaces them rather than adding duplicates.
                        var mine = client.Licenses.Where((LicenseCheckInfo x) => x.ProductCode == S2NetboxApp.ProductCode).ToArray();
                        if(mine != null)
                        {
                            foreach( var info in mine)
                            {
                                client.Licenses.Remove(info);
                            }
                        }

                    }
                    catch (Exception ex)
                    {
                        Log.TraceLog(ex);
                    }
                    finally
                    {
                        reader.Close();
                    }
                }
                else
                {
                    client = new LicenseClientResource();
                }

                // A failed parse leaves client null. A fresh resource is used instead, so the
                // rewritten file then holds only this product's entries.
                if (client == null)
                {
                    client = new LicenseClientResource();
                }

                client.Created = this._Created;
                foreach (var info in this.Licenses)
                {
                    client.Licenses.Add(info);
                }
                client.LastUpdate = this._LastUpdate;

                // File.Create truncates the existing file, so the merged resource fully replaces
                // the old content.
                WriteXML(typeof(LicenseClientResource), client);
            }

        }


        /// <summary>
        /// Serialization or IO errors are logged and swallowed. Save gives its caller no sign that
        /// the write failed.
        /// </summary>
        private void WriteXML(Type type, object data)
        {
            try
            {
                using (FileStream writer = File.Create(filepath))
                {
                    XmlSerializer ser = new XmlSerializer(type);
                    ser.Serialize(writer, data);
                }
            }
            catch (Exception e)
            {
                Log.TraceLog(e.ToString());
            }
        }

        #region "IList<T>,ICollecttion<T>,IEnumerable<T>,IEnumerable"
        public int IndexOf(LicenseCheckInfo item)
        {
            Log.DebugLog("IndexOf");
            int retIndex = -1;
            lock (objLock)
            {
                retIndex = Licenses.IndexOf(item);
            }
            return retIndex;
        }

        /// <summary>
        /// Unlike Add, this does not check for a duplicate LicenseKey. An index past Count throws
        /// from List.
        /// </summary>
        public void Insert(int index, LicenseCheckInfo item)
        {
            Log.DebugLog("Insert");
            lock (objLock)
            {
                Licenses.Insert(index, item);
            }
        }

        /// <summary>
        /// Empties only the in-memory list. The file keeps the old entries until Save runs.
        /// </summary>
        public void Clear()
        {
            Log.DebugLog("Clear");
            lock (objLock)
            {
                Licenses.Clear();
            }
        }

        public bool Contains(LicenseCheckInfo item)
        {
            Log.DebugLog("Contains");
            bool ret = false;
            lock (objLock)
            {
                ret = Licenses.Contains(item);
            }
            return ret;
        }

        /// <summary>
        /// Copies directly from the live list under the lock. The array must have room from
        /// arrayIndex onward or List throws.
        /// </summary>
        public void CopyTo(LicenseCheckInfo[] array, int arrayIndex)
        {
            Log.DebugLog("CopyTo");
            lock (objLock)
            {
                Licenses.CopyTo(array, arrayIndex);
            }
        }

        public bool Remove(LicenseCheckInfo item)
        {
            Log.DebugLog("Remove");
            bool ret = false;
            lock (objLock)
            {
                ret = Licenses.Remove(item);
            }
            return ret;
        }

        /// <summary>
        /// Enumerates over a snapshot, so changes made during iteration do not invalidate the
        /// enumerator and are not seen by it.
        /// </summary>
        public IEnumerator<LicenseCheckInfo> GetEnumerator()
        {
            Log.DebugLog("GetEnumerator1");
            List<LicenseCheckInfo> list = new List<LicenseCheckInfo>();

            lock (objLock)
            {
                list.AddRange(Licenses);
            }

            return list.GetEnumerator();
        }

        /// <summary>
        /// The non-generic enumerator also iterates over a snapshot taken under the lock.
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            Log.DebugLog("GetEnumerator2");

            List<LicenseCheckInfo> list = new List<LicenseCheckInfo>();

            lock (objLock)
            {
                list.AddRange(Licenses);
            }

            return list.GetEnumerator();
        }
        #endregion


    }


}
