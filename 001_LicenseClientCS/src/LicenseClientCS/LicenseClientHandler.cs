/*
 * Runs a periodic background license check through one shared handler: Start creates the instance
 * and a System.Timers timer whose first tick comes 10 seconds later. Each tick disables the timer
 * and reads the server list from the config file. It then asks the first host for a nonce and uses
 * the returned client id and secret to fetch the product's licenses, which replace that product's
 * entries in the local license file. Failures raise FailCount and a successful check resets it,
 * and the timer is re-armed with IntervalSec seconds unless StopThread has run.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Timers;
using LicensingManager;
using LicenseWebAPI;
using LicenseWebAPI.Controllers.Models;

namespace LicenseClientCS
{
    class LicenseClientHandler
    {
        /// <summary>
        /// Null while stopped; StartThread uses it to avoid creating a second timer, and StopThread
        /// disposes and clears it.
        /// </summary>
        private Timer workTimer;

        private string _UriScheme = Uri.UriSchemeHttps;
        /// <summary>
        /// Cleared by StopThread so that a tick already running does not re-enable the timer when
        /// it finishes.
        /// </summary>
        private bool isContinue = true;
        /// <summary>
        /// Counts failed ticks in a row and goes back to 0 after a successful license check.
        /// </summary>
        private int _FailCount = 0;
        /// <summary>
        /// Delay in seconds from the end of one tick to the next; the first tick uses a fixed 10
        /// seconds instead.
        /// </summary>
        private int _IntervalSec = 60;

        private static LicenseClientHandler _instance = null;

        /// <summary>
        /// Lazily creates the single handler on first use; Start and Stop both go through it, so
        /// calling Stop before Start still constructs one.
        /// </summary>
        public static LicenseClientHandler Instnace()
        {
            if (_instance == null)
            {
                _instance = new LicenseClientHandler();
            }
            return _instance;
        }

        /// <summary>
        /// Stops the timer and drops the instance, so the next Instnace call builds a new handler,
        /// which skips collecting ids that the shared environment lists already hold.
        /// </summary>
        public static void Destory()
        {
            if (_instance != null)
            {
                _instance.StopThread();
                _instance = null;
            }
        }

        private LicenseClientHandler()
        {
            DebugLog("Constructor");
            // Machine and device ids live in shared LicenseEnvironment lists, so they are
            // collected once and later instances reuse them.
            if (LicenseEnvironment.ByteMachineCodes.Count == 0)
            {
                Dictionary<string, byte[]> ipscache = null;
                ipscache = LicenseWebAPI.Local.NetworkUtil.GetPrimaryIp4AndPhysicalAddress();
                // Falls back through the three network lookups in turn until one returns entries;
                // only the byte value of the first entry is kept.
                if (ipscache == null || ipscache.Count == 0)
                {
                    ipscache = LicenseWebAPI.Local.NetworkUtil.GetUpIp4AndPhysicalAddress();
                    if( ipscache == null || ipscache.Count == 0)
                    {
                        ipscache = LicenseWebAPI.Local.NetworkUtil.GetIp4AndPhysicalAddress();
                    }
                }

                // If every lookup comes back empty, ByteMachineCodes stays empty and the next
                // constructor tries again.
                if (ipscache != null && ipscache.Count > 0)
                {
                    byte[] bytes = ipscache.First().Value;
                    LicenseEnvironment.ByteMachineCodes.AddRange(bytes);

                }
            }

            if (LicenseEnvironment.ByteDeviceIds.Count == 0)
            {
                // Dashes are stripped and the rest is stored as ASCII bytes; e.g. "AB-12" becomes
                // the 4 bytes of "AB12".
                string deviceId = LicenseWebAPI.Local.HardwareInfo.GetOSSerialNumber();
                deviceId = deviceId.Replace("-", "");
                Byte[] devicebytes = System.Text.Encoding.ASCII.GetBytes(deviceId);
                LicenseEnvironment.ByteDeviceIds.AddRange(devicebytes);
            }
        }

        ~LicenseClientHandler()
        {
            StopThread();
            DebugLog("Deconstructor");
        }

        public static void Start()
        {
            Instnace().StartThread();
        }

        public static void Stop()
        {
            Instnace().StopThread();
        }

        public void StartThread()
        {
            DebugLog("StartThread");
            // A second Start while the timer exists is ignored.
            if (workTimer != null)
            {
                return;
            }
            isContinue = true;
            // The 60000 given to the constructor is replaced at once, so the first tick fires
            // after 10 seconds; later ticks use IntervalSec.
            workTimer = new Timer(60000);
            workTimer.Interval = 10000;
            workTimer.Elapsed += OnTimedEvent;
            // AutoReset stays on, but each tick sets Enabled to false first, so ticks do not
            // overlap and the next interval counts from the end of the previous tick.
            workTimer.AutoReset = true;
            workTimer.Enabled = true;
        }

        public void StopThread()
        {
            DebugLog("StopThread");
            // The flag is cleared first, so a tick that is already running does not re-arm the
            // timer.
            isContinue = false;
            if( workTimer != null )
            {
                workTimer.Enabled = false;
                workTimer.Stop();
                workTimer.Dispose();
                workTimer = null;
            }
        }

        private string Host { get; set; }
        private string Username { get; set; }
        private string Password { get; set; }

        /// <summary>
        /// Scheme passed to every API client created on a tick; it defaults to https.
        /// </summary>
        public string UriScheme { get { return _UriScheme; } set { _UriScheme = value;  } }

        /// <summary>
        /// A new value takes effect when the current or next tick re-arms the timer.
        /// </summary>
        public int IntervalSec { get { return _IntervalSec; } set { _IntervalSec = value; } }

        public int FailCount { get { return _FailCount; } }

        private void OnTimedEvent(Object source, ElapsedEventArgs e)
        {
            DebugLog("OnTimedEvent Enter");
            workTimer.Enabled = false;
            // The server list file is reread on every tick, so edits to it apply without a
            // restart.
            LicensingManager.ManageServerConfigFile hostManager = new LicensingManager.ManageServerConfigFile();
            hostManager.Read();
            string Host = "";
            Host = hostManager.FirstOrDefault();
            // Covers a blank first entry in the file, since Read already adds a default host when
            // the list is empty.
            if (string.IsNullOrWhiteSpace(Host))
            {
                Host = "localhost:7111";
            }
            // This first client has empty credentials and only requests a nonce, whose ClientId
            // and ClientSecret authorize the second client.
            var client = LicenseWebAPIClient.Create(Host, "", "", LicenseEnvironment.ByteMachineCodes, LicenseEnvironment.ByteDeviceIds, _UriScheme);

            var apiResult = client.getNonce();
            TraceLog(apiResult.ToJson());

            // A nonce failure counts as one failure and re-arms the timer without touching the
            // local license file.
            if (apiResult.Error != (int)LicenseWebAPIError.LW_ERROR_NONE)
            {
                _FailCount++;
                TraceLog(apiResult.ErrorMessage);

                if (isContinue)
                {
                    workTimer.Interval = _IntervalSec * 1000;
                    workTimer.Enabled = true;
                }
                TraceLog($"OnTimedEvent Leave: Fail {_FailCount}");
                return;
            }

            var clientLicenses = LicenseWebAPIClient.Create(Host, apiResult.ClientId, apiResult.ClientSecret, LicenseEnvironment.ByteMachineCodes, LicenseEnvironment.ByteDeviceIds, _UriScheme);
            // The product code selects which licenses the server returns.
            var checkResult = clientLicenses.getLicenseCheck(S2NetboxApp.ProductCode);
            TraceLog(checkResult.ToJson());

            if (checkResult.Error == (int)LicenseWebAPIError.LW_ERROR_NONE)
            {
                _FailCount = 0;
                LicenseWebAPI.Local.LicenseClientFile licenseFile = LicenseWebAPI.Local.LicenseClientFile.GetInstance();
                // Created comes from the server, and LastUpdate records the local UTC time of this
                // successful check.
                licenseFile.Created = checkResult.Created;
                licenseFile.LastUpdate = DateTime.UtcNow;

                // Entries for this product are removed before the server's list is added, so the
                // file holds the fresh set for it while other products' entries stay.
                foreach (LicenseCheckInfo info in licenseFile.Where(x => x.ProductCode == S2NetboxApp.ProductCode))
                {
                    licenseFile.Remove(info);
                }

                foreach (LicenseCheckInfo info in checkResult.Licenses)
                {
                    licenseFile.Add(info);
                }

                licenseFile.Save();
            }
            else
            {
                // A failed license check leaves the saved file unchanged.
                _FailCount++;
            }

            if (isContinue)
            {
                workTimer.Interval = _IntervalSec * 1000;
                workTimer.Enabled = true;
            }
            TraceLog($"OnTimedEvent Leave: Fail {_FailCount}");
        }

        /// <summary>
        /// Empty, so the constructor, StartThread and StopThread messages produce no output.
        /// </summary>
        private void DebugLog(string txt)
        {
        }
        private void TraceLog(string txt)
        {
            // Each line carries the instance hash as 8 hex digits, so output from different
            // handler instances can be told apart.
            Trace.WriteLine("[LicenseClientHandler][" + this.GetHashCode().ToString("X8") + "]" + txt);
        }
    }


}
