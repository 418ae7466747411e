/*
 * Describes a video management server as a schema tVideoServer, and forwards preset, recording,
 * event and bookmark commands to it. VideoServerGet and VideoServerGetAsync probe the server's web
 * home page and read the major version from the reply's Server header. Major 4 switches to Basic
 * auth and the full-info API, whose reply the private ToVideoServer extension converts; every
 * other major stays on Bearer and reads REST device records camera by camera. Most command methods
 * look up a session keyed by "host:port" in the WaveConnectionRespository singleton and use its
 * version parts to choose a client class and call, with a fallback when no session is stored.
 * Clients are created per call, so that repository and the ProductName field are the only state
 * shared between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
//Serialization
using System.Net;
using System.Net.Http;
using System.Net.Security;
using Utility.Debug;
using WaveVMSApi;

namespace WaveTorberiaService
{
    public static class TORBERIAWaveHelper
    {

        /// <summary>
        /// Written into productname by both REST branches and by ToVideoServer. It is a public
        /// mutable static, so a value assigned anywhere changes every server description built
        /// after it.
        /// </summary>
        public static string ProductName = "Wisenet WAVE VMS";
        //VideoServer 리턴
        public static schema.selbevia.com._2008.TORBERIASchema.tVideoServer VideoServerGet(string hostname, int port, string username, string password)
        {
            // The password is masked before logging. The method returns a filled tVideoServer, or
            // null when the probe gives no version or the server read fails. Any exception from
            // either try block is logged and then rethrown as a plain Exception that carries only
            // the message.
            Log.TraceLog(string.Format("VideoServerGet({0},{1},{2},{3})", hostname, port, username, "****"));
            // authType starts as Bearer and switches to Basic only when the probed major version
            // is 4. That one value decides which of the two fetch branches below runs.
            string authType = "Bearer";
            string serverVersion = "";

            schema.selbevia.com._2008.TORBERIASchema.tVideoServer torberiaWaveServer = null;

            // host is the "name:port" text that every client constructor here takes. The command
            // methods further down use the same text as the WaveConnectionRespository key.
            string host = hostname + ":" + port.ToString();
            try
            {
                // The probe always uses Bearer, because the auth scheme cannot be chosen until
                // getWebHome has returned the Server header that holds the version.
                WaveRESTClient probeClient = new WaveRESTClient(host, username, password, "Bearer");
                var serverRes = probeClient.getWebHome();
                if (serverRes.Error == 0)
                {
                    Log.TraceLog("getSettings: " + serverRes.Server);
                    serverVersion = WaveVMSApi.Utility.GetVersionFromHeaderServer(serverRes.Server);
                    // Only the text before the first dot is compared. A version of 4.2.1 gives "4"
                    // and Basic, while 5.1.0 gives "5" and stays on Bearer. An empty version
                    // splits into one empty part, so it compares without throwing.
                    if (serverVersion.Split('.')[0] == "4")
                        authType = "Basic";
                }
                else
                {
                    // Clearing the version makes the second try block skip both branches. A failed
                    // probe therefore returns null instead of throwing.
                    serverVersion = "";
                    Log.TraceLog("getSettings: " + serverRes.Error + ": " + serverRes.ErrorMessage);
                }
            }
            catch (Exception e)
            {
                Log.TraceLog(e);
                // Wrapping the error in a new Exception keeps e.Message but drops the original
                // type, inner exception and stack trace. Callers can only tell failures apart by
                // their message text.
                throw new Exception(e.Message);
            }
            try
            {
                // Both fetch branches need a non-blank version. Without one, torberiaWaveServer
                // stays null and is returned unchanged.
                if (!String.IsNullOrWhiteSpace(serverVersion))
                {
                    if (authType == "Basic")
                    {
                        // Basic branch, major 4. A single getFullInfo call returns servers, camera
                        // attributes, statuses and properties together, and ToVideoServer turns
                        // that whole reply into the result.
                        var torberiaWaveClient = new WaveSystemApiClient(host, username, password, authType);
                        var res = torberiaWaveClient.getFullInfo();
                        if (res.Error == 0 && res.Response != null)
                        {
                            torberiaWaveServer = res.Response.ToVideoServer();
                            torberiaWaveServer.serveraddr = hostname;
                            // serveraddr starts as the given hostname and is then replaced by each
                            // non-loopback IPv4 address that DNS returns for it. The last such
                            // address wins, and the hostname survives only when there is none.
                            // Dns.GetHostAddresses throws for a name it cannot resolve, and the
                            // catch below rethrows that error.
                            foreach (var ipAddress in Dns.GetHostAddresses(hostname))
                            {
                                if (ipAddress.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                                {
                                    if (!IPAddress.IsLoopback(ipAddress))
                                        torberiaWaveServer.serveraddr = ipAddress.ToString();
                                }
                            }
                            torberiaWaveServer.triggerport = (ushort)port;
                            // The port is stored, but the matching Specified flag is cleared. If
                            // tVideoServer is written with XmlSerializer, which honours
                            // fooSpecified flags, triggerport is left out of the output even
                            // though it holds the port.
                            torberiaWaveServer.triggerportSpecified = false;
                        }
                        else
                        {
                            Log.TraceLog("getFullInfo() " + res.ErrorMessage);
                            // On this branch a full-info failure becomes an exception, unlike a
                            // failed server read on the REST branch. The catch below logs it a
                            // second time and rethrows it.
                            throw new Exception(res.ErrorMessage);
                        }
                    }
                    else
                    {
                        // REST branch, for every major other than 4. A second client is built with
                        // the probed version parsed into Version, and Version[0] later picks the
                        // preset API for each camera.
                        var torberiaWaveClient = new WaveRESTClient(host, username, password, "Bearer")
                        {
                            AuthType = authType,
                            Version = WaveVMSApi.Utility.GetVersionFromVersionString(serverVersion)
                        };
                        // Reads only id, name and version of the server's own record ("this"). If
                        // this read fails, the method returns null without throwing, unlike the
                        // device-list failure further down.
                        var res = torberiaWaveClient.getReadServerInfo("this", "id,name,version");
                        if (res.Error == 0 && res.Response != null)
                        {
                            torberiaWaveServer = new schema.selbevia.com._2008.TORBERIASchema.tVideoServer();
                            // productname always comes from the static ProductName, not from the
                            // server reply.
                            torberiaWaveServer.productname = ProductName;
                            torberiaWaveServer.systemname = res.Response.name;
                            torberiaWaveServer.serverversion = serverVersion;
                            torberiaWaveServer.serialno = res.Response.id.TrimBrackets(); //wave5에서는 system id
                            // serveraddr keeps the hostname exactly as given, because this branch
                            // makes no DNS lookup.
                            torberiaWaveServer.serveraddr = hostname;
                            torberiaWaveServer.triggerport = (ushort)port;
                            torberiaWaveServer.triggerportSpecified = false;
                        }
                        else
                        {
                            Log.TraceLog("getReadServerInfo() " + res.ErrorMessage);
                            return torberiaWaveServer;
                        }

                        // One request returns every device, limited to the listed fields; id,
                        // name, isLicenseUsed, status and parameters.ptzCapabilities are the
                        // fields read below. IsRecordScheduleEnable requests the same field list.
                        var devicesRes = torberiaWaveClient.getDeviceRecords("id,name,logicalId,isLicenseUsed,status,options.isAudioEnabled,parameters.ptzCapabilities,parameters.ptzActiveObject,schedule.isEnabled");
                        // A null device list throws. An empty array passes the test and yields a
                        // zero-length cameras array. The async variant does not assign cameras at
                        // all when the list is empty.
                        if (devicesRes.Error == 0 && devicesRes.Devices != null)
                        {
                            // cameras is sized to the device count and filled by index, so camera
                            // i always describes device i in the order the server returned.
                            torberiaWaveServer.cameras = new schema.selbevia.com._2008.TORBERIASchema.cameraDesc[devicesRes.Devices.Length];
                            for (int i = 0; i < devicesRes.Devices.Length; i++)
                            {
                                GetDeviceRecordResponse device = devicesRes.Devices[i];
                                torberiaWaveServer.cameras[i] = new schema.selbevia.com._2008.TORBERIASchema.cameraDesc();
                                // The camera id is bracket-trimmed here, and the same trimmed id
                                // is passed to the preset queries below.
                                torberiaWaveServer.cameras[i].cameraid = device.id.TrimBrackets();
                                torberiaWaveServer.cameras[i].cameraname = device.name;
                                // Every camera starts as Disabled with recording off. Only a
                                // device whose license is in use gets a state from its status.
                                torberiaWaveServer.cameras[i].state = schema.selbevia.com._2008.TORBERIASchema.CameraState.Disabled;
                                torberiaWaveServer.cameras[i].record = new schema.selbevia.com._2008.TORBERIASchema.cameraDescRecord();
                                torberiaWaveServer.cameras[i].record.startstop = schema.selbevia.com._2008.TORBERIASchema.YesNoOrBool.no;
                                if (device.isLicenseUsed)
                                {
                                    if (!String.IsNullOrWhiteSpace(device.status))
                                    {
                                        // Statuses are compared in lowercase. online gives Online.
                                        // recording gives Online and also sets startstop to yes.
                                        // offline gives Enabled. Any other non-blank text gives
                                        // Failed, and a blank or null status gives NotConnected.
                                        // For example, "Recording" yields Online with yes, and
                                        // "Unauthorized" yields Failed.
                                        if (device.status.ToLower() == "online" || device.status.ToLower() == "recording")
                                        {
                                            torberiaWaveServer.cameras[i].state = schema.selbevia.com._2008.TORBERIASchema.CameraState.Online;
                                            if (device.status.ToLower() == "recording")
                                            {
                                                torberiaWaveServer.cameras[i].record.startstop = schema.selbevia.com._2008.TORBERIASchema.YesNoOrBool.yes;
                                            }
                                        }
                                        else if (device.status.ToLower() == "offline")
                                        {
                                            torberiaWaveServer.cameras[i].state = schema.selbevia.com._2008.TORBERIASchema.CameraState.Enabled;
                                        }
                                        else
                                        {
                                            torberiaWaveServer.cameras[i].state = schema.selbevia.com._2008.TORBERIASchema.CameraState.Failed;
                                        }
                                    }
                                    else // no status
                                    {
                                        torberiaWaveServer.cameras[i].state = schema.selbevia.com._2008.TORBERIASchema.CameraState.NotConnected;
                                    }
                                } // license not used
                                // The requested fields include no pre-record length, so preroll is
                                // the fixed text "10". The full-info path uses each camera's
                                // recordBeforeMotionSec instead.
                                torberiaWaveServer.cameras[i].preroll = "10";

                                // The PTZ description starts with every axis at none and every
                                // option at no. Nothing in this method ever sets ptzrectangle or
                                // ptzjoystick to yes.
                                torberiaWaveServer.cameras[i].ptz = new schema.selbevia.com._2008.TORBERIASchema.ptzCapDesc();
                                torberiaWaveServer.cameras[i].ptz.pan = schema.selbevia.com._2008.TORBERIASchema.PTZRepositionTypeCode.none;
                                torberiaWaveServer.cameras[i].ptz.tilt = schema.selbevia.com._2008.TORBERIASchema.PTZRepositionTypeCode.none; ;
                                torberiaWaveServer.cameras[i].ptz.zoom = schema.selbevia.com._2008.TORBERIASchema.PTZRepositionTypeCode.none; ;
                                torberiaWaveServer.cameras[i].ptz.ptzcenter = schema.selbevia.com._2008.TORBERIASchema.YesNoOrBool.no;
                                torberiaWaveServer.cameras[i].ptz.ptzscalezoom = schema.selbevia.com._2008.TORBERIASchema.YesNoOrBool.no;
                                torberiaWaveServer.cameras[i].ptz.ptzrectangle = schema.selbevia.com._2008.TORBERIASchema.YesNoOrBool.no;
                                torberiaWaveServer.cameras[i].ptz.ptzjoystick = schema.selbevia.com._2008.TORBERIASchema.YesNoOrBool.no;

                                if (device.parameters != null)
                                {
                                    // A missing parameters object or a zero mask keeps the PTZ
                                    // defaults and skips the preset fetch entirely. Such cameras
                                    // keep whatever presets value a new cameraDesc starts with.
                                    if (device.parameters.ptzCapabilities != 0)
                                    {
                                        PTZCapability flags = (PTZCapability)device.parameters.ptzCapabilities;
                                        // Each axis takes the first of three tests that matches.
                                        // Pan is relative for ContinuousPan, or otherwise
                                        // ContinuousFocus, and absolute for AbsolutePan. Each test
                                        // needs every bit of the named flag to be present in the
                                        // mask.
                                        if ((flags & PTZCapability.ptzContinuousPanCapability) == PTZCapability.ptzContinuousPanCapability)
                                        {
                                            torberiaWaveServer.cameras[i].ptz.pan = schema.selbevia.com._2008.TORBERIASchema.PTZRepositionTypeCode.relative;
                                        }
                                        else if ((flags & PTZCapability.ptzContinuousFocusCapability) == PTZCapability.ptzContinuousFocusCapability)
                                        {
                                            torberiaWaveServer.cameras[i].ptz.pan = schema.selbevia.com._2008.TORBERIASchema.PTZRepositionTypeCode.relative;
                                        }
                                        else if ((flags & PTZCapability.ptzAbsolutePanCapability) == PTZCapability.ptzAbsolutePanCapability)
                                        {
                                            torberiaWaveServer.cameras[i].ptz.pan = schema.selbevia.com._2008.TORBERIASchema.PTZRepositionTypeCode.absolute;
                                        }
                                        // Tilt follows the same pattern: ContinuousTilt, then
                                        // ContinuousIris, give relative, and failing both,
                                        // AbsoluteTilt gives absolute.
                                        if ((flags & PTZCapability.ptzContinuousTiltCapability) == PTZCapability.ptzContinuousTiltCapability)
                                        {
                                            torberiaWaveServer.cameras[i].ptz.tilt = schema.selbevia.com._2008.TORBERIASchema.PTZRepositionTypeCode.relative;
                                        }
                                        else if ((flags & PTZCapability.ptzContinuousIrisCapability) == PTZCapability.ptzContinuousIrisCapability)
                                        {
                                            torberiaWaveServer.cameras[i].ptz.tilt = schema.selbevia.com._2008.TORBERIASchema.PTZRepositionTypeCode.relative;
                                        }
                                        else if ((flags & PTZCapability.ptzAbsoluteTiltCapability) == PTZCapability.ptzAbsoluteTiltCapability)
                                        {
                                            torberiaWaveServer.cameras[i].ptz.tilt = schema.selbevia.com._2008.TORBERIASchema.PTZRepositionTypeCode.absolute;
                                        }
                                        // Zoom follows the same pattern: ContinuousZoom, then
                                        // ContinuousBrightness, give relative, and failing both,
                                        // AbsoluteZoom gives absolute.
                                        if ((flags & PTZCapability.ptzContinuousZoomCapability) == PTZCapability.ptzContinuousZoomCapability)
                                        {
                                            torberiaWaveServer.cameras[i].ptz.zoom = schema.selbevia.com._2008.TORBERIASchema.PTZRepositionTypeCode.relative;
                                        }
                                        else if ((flags & PTZCapability.ptzContinuousBrightnessCapability) == PTZCapability.ptzContinuousBrightnessCapability)
                                        {
                                            torberiaWaveServer.cameras[i].ptz.zoom = schema.selbevia.com._2008.TORBERIASchema.PTZRepositionTypeCode.relative;
                                        }
                                        else if ((flags & PTZCapability.ptzAbsoluteZoomCapability) == PTZCapability.ptzAbsoluteZoomCapability)
                                        {
                                            torberiaWaveServer.cameras[i].ptz.zoom = schema.selbevia.com._2008.TORBERIASchema.PTZRepositionTypeCode.absolute;
                                        }

                                        // GotoPreset is the only flag that turns on ptzcenter.
                                        if ((flags & PTZCapability.ptzGotoPresetCapability) == PTZCapability.ptzGotoPresetCapability)
                                        {
                                            torberiaWaveServer.cameras[i].ptz.ptzcenter = schema.selbevia.com._2008.TORBERIASchema.YesNoOrBool.yes;
                                        }
                                        // RelativeMove, or failing that VirtualPtz, sets all three
                                        // axes to relative and turns on ptzscalezoom. This
                                        // overrides any absolute result from the tests above. For
                                        // example, a mask holding AbsolutePan and RelativeMove
                                        // ends with pan set to relative.
                                        if ((flags & PTZCapability.ptzRelativeMoveCapabilities) == PTZCapability.ptzRelativeMoveCapabilities)
                                        {
                                            torberiaWaveServer.cameras[i].ptz.pan = schema.selbevia.com._2008.TORBERIASchema.PTZRepositionTypeCode.relative;
                                            torberiaWaveServer.cameras[i].ptz.tilt = schema.selbevia.com._2008.TORBERIASchema.PTZRepositionTypeCode.relative;
                                            torberiaWaveServer.cameras[i].ptz.zoom = schema.selbevia.com._2008.TORBERIASchema.PTZRepositionTypeCode.relative;
                                            torberiaWaveServer.cameras[i].ptz.ptzscalezoom = schema.selbevia.com._2008.TORBERIASchema.YesNoOrBool.yes;
                                        }
                                        else if ((flags & PTZCapability.ptzVirtualPtzCapability) == PTZCapability.ptzVirtualPtzCapability)
                                        {
                                            torberiaWaveServer.cameras[i].ptz.pan = schema.selbevia.com._2008.TORBERIASchema.PTZRepositionTypeCode.relative;
                                            torberiaWaveServer.cameras[i].ptz.tilt = schema.selbevia.com._2008.TORBERIASchema.PTZRepositionTypeCode.relative;
                                            torberiaWaveServer.cameras[i].ptz.zoom = schema.selbevia.com._2008.TORBERIASchema.PTZRepositionTypeCode.relative;
                                            torberiaWaveServer.cameras[i].ptz.ptzscalezoom = schema.selbevia.com._2008.TORBERIASchema.YesNoOrBool.yes;
                                        }
                                        // presets is reset to null, so a camera whose preset query
                                        // returns nothing reports null rather than an empty array.
                                        torberiaWaveServer.cameras[i].presets = null;
                                        // For major 5, presets are read through a
                                        // WaveServerAPIClient built for each camera, with the same
                                        // probed auth type and version. Every other major on this
                                        // branch calls PTZGetPresets on the shared REST client.
                                        if (torberiaWaveClient.Version[0] == "5")
                                        {
                                            var serverApiClient = new WaveServerAPIClient(host, username, password, "Bearer")
                                            {
                                                AuthType = authType,
                                                Version = WaveVMSApi.Utility.GetVersionFromVersionString(serverVersion)
                                            };
                                            var wave5PresetsRes = serverApiClient.GetPresetsPtz(device.id.TrimBrackets());
                                            if (wave5PresetsRes.Response != null && wave5PresetsRes.Response.reply.Length > 0)
                                            {
                                                // The array is sized from reply.Length, so
                                                // presetIndex never passes the end. Presets are
                                                // copied in reply order, keeping only id and name.
                                                torberiaWaveServer.cameras[i].presets = new schema.selbevia.com._2008.TORBERIASchema.CameraPresetTag[wave5PresetsRes.Response.reply.Length];
                                                int presetIndex = 0;
                                                foreach (PtzPresetInfo preset in wave5PresetsRes.Response.reply)
                                                {
                                                    torberiaWaveServer.cameras[i].presets[presetIndex] = new schema.selbevia.com._2008.TORBERIASchema.CameraPresetTag();
                                                    torberiaWaveServer.cameras[i].presets[presetIndex].presetid = preset.id;
                                                    torberiaWaveServer.cameras[i].presets[presetIndex].presetname = preset.name;
                                                    presetIndex++;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // This branch applies the same copy rule as the one
                                            // above, but reads a flat preset array instead of the
                                            // reply wrapper.
                                            var presetsRes = torberiaWaveClient.PTZGetPresets(device.id.TrimBrackets());
                                            if (presetsRes.Response != null && presetsRes.Response.Length > 0)
                                            {
                                                torberiaWaveServer.cameras[i].presets = new schema.selbevia.com._2008.TORBERIASchema.CameraPresetTag[presetsRes.Response.Length];
                                                int presetIndex = 0;
                                                foreach (PtzPresetInfo preset in presetsRes.Response)
                                                {
                                                    torberiaWaveServer.cameras[i].presets[presetIndex] = new schema.selbevia.com._2008.TORBERIASchema.CameraPresetTag();
                                                    torberiaWaveServer.cameras[i].presets[presetIndex].presetid = preset.id;
                                                    torberiaWaveServer.cameras[i].presets[presetIndex].presetname = preset.name;
                                                    presetIndex++;
                                                }
                                            }
                                        }
                                    }
                                }
                            } // for each device
                        } // devicesRes ok
                        else
                        {
                            // A failed device list first gives cameras an empty array and then
                            // throws. The catch below logs and rethrows the error, so the caller
                            // never receives this partly filled server.
                            torberiaWaveServer.cameras = new schema.selbevia.com._2008.TORBERIASchema.cameraDesc[0];
                            Log.TraceLog("getDeviceRecords() " + devicesRes.ErrorMessage);
                            throw new Exception(devicesRes.ErrorMessage);
                        }

                    } //v4 : v3
                }

            }
            catch (Exception e)
            {
                Log.TraceLog(e);
                throw new Exception(e.Message);
            }
            // This is reached with a filled server, or with null when the probe gave no version.
            return torberiaWaveServer;
        }

        /// <summary>
        /// Runs the same probe and the same two branches as VideoServerGet, but handles failure
        /// differently. Nothing is caught or wrapped, so exceptions from the clients or from DNS
        /// reach the caller as thrown. A failed getFullInfo is only logged and yields null. A
        /// failed or empty device list leaves cameras unassigned instead of throwing.
        /// </summary>
        public static async System.Threading.Tasks.Task<schema.selbevia.com._2008.TORBERIASchema.tVideoServer> VideoServerGetAsync(string hostname, int port, string username, string password)
        {
            schema.selbevia.com._2008.TORBERIASchema.tVideoServer torberiaWaveServer = null;

            string authType = "Bearer";
            string serverVersion = "";
            string host = hostname + ":" + port.ToString();
            WaveRESTClient probeClient = new WaveRESTClient(host, username, password, "Bearer");
            // The probe is synchronous even in this method: getWebHome blocks the calling thread
            // before the first await is reached.
            var serverRes = probeClient.getWebHome();
            if (serverRes.Error == 0)
            {
                serverVersion = WaveVMSApi.Utility.GetVersionFromHeaderServer(serverRes.Server);
                // Uses the same major-version test as the synchronous path: "4" selects Basic, and
                // anything else stays on Bearer.
                if (serverVersion.Split('.')[0] == "4")
                    authType = "Basic";
            }
            else
                serverVersion = "";

            if (!String.IsNullOrWhiteSpace(serverVersion))
            {
                if (authType == "Basic")
                {
                    var torberiaWaveClient = new WaveSystemApiClient(host, username, password, authType);
                    // The full-info call is awaited here, and its reply is converted by the same
                    // ToVideoServer extension that the synchronous path uses.
                    var res = await torberiaWaveClient.getFullInfoAsync();
                    if (res.Error == 0 && res.Response != null)
                    {
                        torberiaWaveServer = res.Response.ToVideoServer();
                        torberiaWaveServer.serveraddr = hostname;
                        // Applies the same last-non-loopback-IPv4 rule as the synchronous path.
                        // GetHostAddresses is the blocking DNS call here, not an awaited one.
                        foreach (var ipAddress in Dns.GetHostAddresses(hostname))
                        {
                            if (ipAddress.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                            {
                                if (!IPAddress.IsLoopback(ipAddress))
                                    torberiaWaveServer.serveraddr = ipAddress.ToString();
                            }
                        }
                        torberiaWaveServer.triggerport = (ushort)port;
                        torberiaWaveServer.triggerportSpecified = false;
                    }
                    else
                    {
                        Log.TraceLog("getFullInfo() " + res.ErrorMessage);
                    }
                }
                else
                {
                    // The probe client itself is reused: its AuthType and Version are overwritten
                    // in place, whereas the synchronous method builds a second client.
                    var torberiaWaveClient = probeClient;
                    torberiaWaveClient.AuthType = authType;
                    torberiaWaveClient.Version = WaveVMSApi.Utility.GetVersionFromVersionString(serverVersion);
                    // Reads the server's own record with the same field list as the synchronous
                    // path, now awaited.
                    var res = await torberiaWaveClient.getReadServerInfoAsync("this", "id,name,version");
                    if (res.Error == 0 && res.Response != null)
                    {
                        torberiaWaveServer = new schema.selbevia.com._2008.TORBERIASchema.tVideoServer();
                        torberiaWaveServer.productname = ProductName;
                        torberiaWaveServer.systemname = res.Response.name;
                        torberiaWaveServer.serverversion = serverVersion;
                        torberiaWaveServer.serialno = res.Response.id.TrimBrackets(); //wave5에서는 system id
                        torberiaWaveServer.triggerport = (ushort)port;
                        torberiaWaveServer.serveraddr = hostname;
                        torberiaWaveServer.triggerportSpecified = false;
                    }
                    else
                    {
                        Log.TraceLog("getReadServerInfo() " + res.ErrorMessage);
                        // A failed server read returns null, as it does in the synchronous path.
                        return torberiaWaveServer;
                    }

                    var devicesRes = await torberiaWaveClient.getDeviceRecordsAsync("id,name,logicalId,isLicenseUsed,status,options.isAudioEnabled,parameters.ptzCapabilities,parameters.ptzActiveObject,schedule.isEnabled");
                    // At least one device is required. Otherwise cameras is not assigned, and the
                    // server is returned with only the fields set above.
                    if (devicesRes.Error == 0 && devicesRes.Devices != null && devicesRes.Devices.Length > 0)
                    {
                        // Cameras are filled by index in the server's device order, exactly as in
                        // the synchronous loop.
                        torberiaWaveServer.cameras = new schema.selbevia.com._2008.TORBERIASchema.cameraDesc[devicesRes.Devices.Length];
                        for (int i = 0; i < devicesRes.Devices.Length; i++)
                        {
                            GetDeviceRecordResponse device = devicesRes.Devices[i];
                            torberiaWaveServer.cameras[i] = new schema.selbevia.com._2008.TORBERIASchema.cameraDesc();
                            torberiaWaveServer.cameras[i].cameraid = device.id.TrimBrackets();
                            torberiaWaveServer.cameras[i].cameraname = device.name;
                            torberiaWaveServer.cameras[i].state = schema.selbevia.com._2008.TORBERIASchema.CameraState.Disabled;
                            torberiaWaveServer.cameras[i].record = new schema.selbevia.com._2008.TORBERIASchema.cameraDescRecord();
                            torberiaWaveServer.cameras[i].record.startstop = schema.selbevia.com._2008.TORBERIASchema.YesNoOrBool.no;
                            if (device.isLicenseUsed)
                            {
                                // Applies the same state mapping as the synchronous path, with the
                                // blank-status test moved first. Every status gives the same
                                // result in both methods.
                                if (String.IsNullOrWhiteSpace(device.status)) // no status
                                {
                                    torberiaWaveServer.cameras[i].state = schema.selbevia.com._2008.TORBERIASchema.CameraState.NotConnected;
                                }
                                else if (device.status.ToLower() == "online" || device.status.ToLower() == "recording")
                                {
                                    torberiaWaveServer.cameras[i].state = schema.selbevia.com._2008.TORBERIASchema.CameraState.Online;
                                    if (device.status.ToLower() == "recording")
                                    {
                                        torberiaWaveServer.cameras[i].record.startstop = schema.selbevia.com._2008.TORBERIASchema.YesNoOrBool.yes;
                                    }
                                }
                                else if (device.status.ToLower() == "offline")
                                {
                                    torberiaWaveServer.cameras[i].state = schema.selbevia.com._2008.TORBERIASchema.CameraState.Enabled;
                                }
                                else
                                {
                                    torberiaWaveServer.cameras[i].state = schema.selbevia.com._2008.TORBERIASchema.CameraState.Failed;
                                }
                            }
                            // preroll is the fixed text "10", as in the synchronous path, because
                            // the device fields carry no pre-record value.
                            torberiaWaveServer.cameras[i].preroll = "10";

                            torberiaWaveServer.cameras[i].ptz = new schema.selbevia.com._2008.TORBERIASchema.ptzCapDesc();
                            torberiaWaveServer.cameras[i].ptz.pan = schema.selbevia.com._2008.TORBERIASchema.PTZRepositionTypeCode.none;
                            torberiaWaveServer.cameras[i].ptz.tilt = schema.selbevia.com._2008.TORBERIASchema.PTZRepositionTypeCode.none; ;
                            torberiaWaveServer.cameras[i].ptz.zoom = schema.selbevia.com._2008.TORBERIASchema.PTZRepositionTypeCode.none; ;
                            torberiaWaveServer.cameras[i].ptz.ptzcenter = schema.selbevia.com._2008.TORBERIASchema.YesNoOrBool.no;
                            torberiaWaveServer.cameras[i].ptz.ptzscalezoom = schema.selbevia.com._2008.TORBERIASchema.YesNoOrBool.no;
                            torberiaWaveServer.cameras[i].ptz.ptzrectangle = schema.selbevia.com._2008.TORBERIASchema.YesNoOrBool.no;
                            torberiaWaveServer.cameras[i].ptz.ptzjoystick = schema.selbevia.com._2008.TORBERIASchema.YesNoOrBool.no;

                            if (device.parameters != null)
                            {
                                if (device.parameters.ptzCapabilities != 0)
                                {
                                    // Capability flags map to axes exactly as in VideoServerGet,
                                    // including the RelativeMove and VirtualPtz override below.
                                    PTZCapability flags = (PTZCapability)device.parameters.ptzCapabilities;
                                    if ((flags & PTZCapability.ptzContinuousPanCapability) == PTZCapability.ptzContinuousPanCapability)
                                    {
                                        torberiaWaveServer.cameras[i].ptz.pan = schema.selbevia.com._2008.TORBERIASchema.PTZRepositionTypeCode.relative;
                                    }
                                    else if ((flags & PTZCapability.ptzContinuousFocusCapability) == PTZCapability.ptzContinuousFocusCapability)
                                    {
                                        torberiaWaveServer.cameras[i].ptz.pan = schema.selbevia.com._2008.TORBERIASchema.PTZRepositionTypeCode.relative;
                                    }
                                    else if ((flags & PTZCapability.ptzAbsolutePanCapability) == PTZCapability.ptzAbsolutePanCapability)
                                    {
                                        torberiaWaveServer.cameras[i].ptz.pan = schema.selbevia.com._2008.TORBERIASchema.PTZRepositionTypeCode.absolute;
                                    }
                                    if ((flags & PTZCapability.ptzContinuousTiltCapability) == PTZCapability.ptzContinuousTiltCapability)
                                    {
                                        torberiaWaveServer.cameras[i].ptz.tilt = schema.selbevia.com._2008.TORBERIASchema.PTZRepositionTypeCode.relative;
                                    }
                                    else if ((flags & PTZCapability.ptzContinuousIrisCapability) == PTZCapability.ptzContinuousIrisCapability)
                                    {
                                        torberiaWaveServer.cameras[i].ptz.tilt = schema.selbevia.com._2008.TORBERIASchema.PTZRepositionTypeCode.relative;
                                    }
                                    else if ((flags & PTZCapability.ptzAbsoluteTiltCapability) == PTZCapability.ptzAbsoluteTiltCapability)
                                    {
                                        torberiaWaveServer.cameras[i].ptz.tilt = schema.selbevia.com._2008.TORBERIASchema.PTZRepositionTypeCode.absolute;
                                    }
                                    if ((flags & PTZCapability.ptzContinuousZoomCapability) == PTZCapability.ptzContinuousZoomCapability)
                                    {
                                        torberiaWaveServer.cameras[i].ptz.zoom = schema.selbevia.com._2008.TORBERIASchema.PTZRepositionTypeCode.relative;
                                    }
                                    else if ((flags & PTZCapability.ptzContinuousBrightnessCapability) == PTZCapability.ptzContinuousBrightnessCapability)
                                    {
                                        torberiaWaveServer.cameras[i].ptz.zoom = schema.selbevia.com._2008.TORBERIASchema.PTZRepositionTypeCode.relative;
                                    }
                                    else if ((flags & PTZCapability.ptzAbsoluteZoomCapability) == PTZCapability.ptzAbsoluteZoomCapability)
                                    {
                                        torberiaWaveServer.cameras[i].ptz.zoom = schema.selbevia.com._2008.TORBERIASchema.PTZRepositionTypeCode.absolute;
                                    }

                                    if ((flags & PTZCapability.ptzGotoPresetCapability) == PTZCapability.ptzGotoPresetCapability)
                                    {
                                        torberiaWaveServer.cameras[i].ptz.ptzcenter = schema.selbevia.com._2008.TORBERIASchema.YesNoOrBool.yes;
                                    }
                                    if ((flags & PTZCapability.ptzRelativeMoveCapabilities) == PTZCapability.ptzRelativeMoveCapabilities)
                                    {
                                        torberiaWaveServer.cameras[i].ptz.pan = schema.selbevia.com._2008.TORBERIASchema.PTZRepositionTypeCode.relative;
                                        torberiaWaveServer.cameras[i].ptz.tilt = schema.selbevia.com._2008.TORBERIASchema.PTZRepositionTypeCode.relative;
                                        torberiaWaveServer.cameras[i].ptz.zoom = schema.selbevia.com._2008.TORBERIASchema.PTZRepositionTypeCode.relative;
                                        torberiaWaveServer.cameras[i].ptz.ptzscalezoom = schema.selbevia.com._2008.TORBERIASchema.YesNoOrBool.yes;
                                    }
                                    else if ((flags & PTZCapability.ptzVirtualPtzCapability) == PTZCapability.ptzVirtualPtzCapability)
                                    {
                                        torberiaWaveServer.cameras[i].ptz.pan = schema.selbevia.com._2008.TORBERIASchema.PTZRepositionTypeCode.relative;
                                        torberiaWaveServer.cameras[i].ptz.tilt = schema.selbevia.com._2008.TORBERIASchema.PTZRepositionTypeCode.relative;
                                        torberiaWaveServer.cameras[i].ptz.zoom = schema.selbevia.com._2008.TORBERIASchema.PTZRepositionTypeCode.relative;
                                        torberiaWaveServer.cameras[i].ptz.ptzscalezoom = schema.selbevia.com._2008.TORBERIASchema.YesNoOrBool.yes;
                                    }


                                    torberiaWaveServer.cameras[i].presets = null;
                                    // The preset source is chosen by the client's major version,
                                    // as in the synchronous path. Each preset call is awaited
                                    // before the loop moves on, so cameras are handled strictly
                                    // one after another.
                                    if (torberiaWaveClient.Version[0] == "5")
                                    {
                                        var serverApiClient = new WaveServerAPIClient(host, username, password, "Bearer");
                                        serverApiClient.AuthType = authType;
                                        serverApiClient.Version = WaveVMSApi.Utility.GetVersionFromVersionString(serverVersion);
                                        // For major 5, a WaveServerAPIClient is built for each PTZ
                                        // camera and queried with the bracket-trimmed device id.
                                        var wave5PresetsRes = await serverApiClient.GetPresetsPtzAsync(device.id.TrimBrackets());
                                        if (wave5PresetsRes.Response != null && wave5PresetsRes.Response.reply.Length > 0)
                                        {
                                            torberiaWaveServer.cameras[i].presets = new schema.selbevia.com._2008.TORBERIASchema.CameraPresetTag[wave5PresetsRes.Response.reply.Length];
                                            int presetIndex = 0;
                                            foreach (PtzPresetInfo preset in wave5PresetsRes.Response.reply)
                                            {
                                                torberiaWaveServer.cameras[i].presets[presetIndex] = new schema.selbevia.com._2008.TORBERIASchema.CameraPresetTag();
                                                torberiaWaveServer.cameras[i].presets[presetIndex].presetid = preset.id;
                                                torberiaWaveServer.cameras[i].presets[presetIndex].presetname = preset.name;
                                                presetIndex++;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // For majors other than 5, presets come from the reused
                                        // REST client, using the same trimmed id.
                                        var presetsRes = await torberiaWaveClient.PTZGetPresetsAsync(device.id.TrimBrackets());
                                        if (presetsRes.Response != null && presetsRes.Response.Length > 0)
                                        {
                                            torberiaWaveServer.cameras[i].presets = new schema.selbevia.com._2008.TORBERIASchema.CameraPresetTag[presetsRes.Response.Length];
                                            int presetIndex = 0;
                                            foreach (PtzPresetInfo preset in presetsRes.Response)
                                            {
                                                torberiaWaveServer.cameras[i].presets[presetIndex] = new schema.selbevia.com._2008.TORBERIASchema.CameraPresetTag();
                                                torberiaWaveServer.cameras[i].presets[presetIndex].presetid = preset.id;
                                                torberiaWaveServer.cameras[i].presets[presetIndex].presetname = preset.name;
                                                presetIndex++;
                                            }
                                        }
                                    }
                                }
                            }
                        } // for each device
                    } // deviceRes ok
                } //v4 : v3
            }

            // The result is null when the probe, the full-info call or the server read fails, and
            // a filled server otherwise.
            return torberiaWaveServer;
        }

        /// <summary>
        /// Converts a getFullInfo reply into a tVideoServer. Only the first server entry supplies
        /// name, version and serial number. Cameras come from cameraUserAttributesList; each one's
        /// status is looked up in resStatusList, and its PTZ flags and presets in allProperties, by
        /// property name and raw camera id.
        /// </summary>
        private static schema.selbevia.com._2008.TORBERIASchema.tVideoServer ToVideoServer(this getFullInfoResponse source)
        {
            schema.selbevia.com._2008.TORBERIASchema.tVideoServer ret = new schema.selbevia.com._2008.TORBERIASchema.tVideoServer();
            if (source.licenses != null)
            {
                // serialno is first set to the key of the first license whose block contains the
                // given marker text, or to null if none does. Whenever a server entry exists it is
                // overwritten below by that server's trimmed id, so the license key survives only
                // when the server list is null or empty.
                ret.serialno = source.licenses.FirstOrDefault(x => x.licenseBlock.Contains("NAME=elmebex"))?.key;
            }
            if (source.servers != null && source.servers.Length > 0)
            {
                // productname, systemname and serverversion are set only when at least one server
                // is present. Any further server entries are ignored.
                getFullInfoServer server = source.servers.FirstOrDefault();
                ret.productname = ProductName;
                ret.systemname = server.name;
                ret.serverversion = server.version;
                ret.serialno = server.id.TrimBrackets();
            }
            if (source.cameraUserAttributesList != null && source.cameraUserAttributesList.Length > 0)
            {
                // cameras is left unassigned when the attribute list is null or empty. Otherwise
                // it holds exactly one entry per attribute record.
                ret.cameras = new schema.selbevia.com._2008.TORBERIASchema.cameraDesc[source.cameraUserAttributesList.Length];
                int cameraIndex = 0;
                foreach (getFullInfoCamerauserattributeslist cam in source.cameraUserAttributesList)
                {
                    ret.cameras[cameraIndex] = new schema.selbevia.com._2008.TORBERIASchema.cameraDesc();
                    // The stored cameraid is bracket-trimmed, but every lookup below compares the
                    // untrimmed cam.cameraId.
                    ret.cameras[cameraIndex].cameraid = cam.cameraId.TrimBrackets();
                    ret.cameras[cameraIndex].cameraname = cam.cameraName;
                    ret.cameras[cameraIndex].state = schema.selbevia.com._2008.TORBERIASchema.CameraState.Disabled;
                    ret.cameras[cameraIndex].record = new schema.selbevia.com._2008.TORBERIASchema.cameraDescRecord();
                    ret.cameras[cameraIndex].record.startstop = schema.selbevia.com._2008.TORBERIASchema.YesNoOrBool.no;
                    if (cam.licenseUsed) //카메라 상태는 이 값이 true 일때만 구함
                    {
                        if (source.resStatusList != null && source.resStatusList.Length > 0)
                        {
                            // The status entry is matched on the raw camera id. A licensed camera
                            // with no status list or no matching entry stays Disabled. Only an
                            // entry whose status is blank gives NotConnected.
                            getFullInfoResstatuslist camStat = source.resStatusList.FirstOrDefault(x => x.id == cam.cameraId);
                            if (camStat != null)
                            {
                                if (!String.IsNullOrWhiteSpace(camStat.status))
                                {
                                    // The mapping matches the REST path. online or recording gives
                                    // Online, and recording also sets startstop to yes. offline
                                    // gives Enabled, and any other text gives Failed.
                                    if (camStat.status.ToLower() == "online" || camStat.status.ToLower() == "recording")
                                    {
                                        ret.cameras[cameraIndex].state = schema.selbevia.com._2008.TORBERIASchema.CameraState.Online;
                                        if (camStat.status.ToLower() == "recording")
                                        {
                                            ret.cameras[cameraIndex].record.startstop = schema.selbevia.com._2008.TORBERIASchema.YesNoOrBool.yes;
                                        }
                                    }
                                    else if (camStat.status.ToLower() == "offline")
                                    {
                                        ret.cameras[cameraIndex].state = schema.selbevia.com._2008.TORBERIASchema.CameraState.Enabled;
                                    }
                                    else
                                    {
                                        ret.cameras[cameraIndex].state = schema.selbevia.com._2008.TORBERIASchema.CameraState.Failed;
                                    }
                                }
                                else // no status
                                {
                                    ret.cameras[cameraIndex].state = schema.selbevia.com._2008.TORBERIASchema.CameraState.NotConnected;
                                }
                            }
                        }
                    } // license not used
                    // preroll is the camera's recordBeforeMotionSec converted to text, so 5
                    // becomes "5".
                    ret.cameras[cameraIndex].preroll = cam.recordBeforeMotionSec.ToString();

                    // The PTZ defaults are the same as on the REST path: every axis at none and
                    // every option at no. ptzrectangle and ptzjoystick stay no here as well.
                    ret.cameras[cameraIndex].ptz = new schema.selbevia.com._2008.TORBERIASchema.ptzCapDesc();
                    ret.cameras[cameraIndex].ptz.pan = schema.selbevia.com._2008.TORBERIASchema.PTZRepositionTypeCode.none;
                    ret.cameras[cameraIndex].ptz.tilt = schema.selbevia.com._2008.TORBERIASchema.PTZRepositionTypeCode.none; ;
                    ret.cameras[cameraIndex].ptz.zoom = schema.selbevia.com._2008.TORBERIASchema.PTZRepositionTypeCode.none; ;
                    ret.cameras[cameraIndex].ptz.ptzcenter = schema.selbevia.com._2008.TORBERIASchema.YesNoOrBool.no;
                    ret.cameras[cameraIndex].ptz.ptzscalezoom = schema.selbevia.com._2008.TORBERIASchema.YesNoOrBool.no;
                    ret.cameras[cameraIndex].ptz.ptzrectangle = schema.selbevia.com._2008.TORBERIASchema.YesNoOrBool.no;
                    ret.cameras[cameraIndex].ptz.ptzjoystick = schema.selbevia.com._2008.TORBERIASchema.YesNoOrBool.no;
                    // allProperties is searched for the ptzCapabilities entry of this camera.
                    // Without that entry the camera keeps the default PTZ values, and no preset
                    // lookup is made.
                    getFullInfoAllproperty ptzCapabilities = source.allProperties.FirstOrDefault(x => x.name == "ptzCapabilities"
                                                                                                     && x.resourceId == cam.cameraId);
                    if (ptzCapabilities != null)
                    {
                        // The property value is read through its text form and parsed as a long
                        // before the cast, so a value of "3" becomes a mask with its two lowest
                        // bits set. Text that is not a whole number makes long.Parse throw
                        // FormatException, which aborts the whole conversion.
                        PTZCapability flags = (PTZCapability)long.Parse(ptzCapabilities.value.ToString());
                        // As on the REST path, the axis's continuous flag or the second flag the REST
                        // path checks gives relative, else the absolute flag gives absolute; virtual
                        // PTZ is not considered.
                        if ((flags & PTZCapability.ptzContinuousPanCapability) == PTZCapability.ptzContinuousPanCapability || (flags & PTZCapability.ptzContinuousFocusCapability) == PTZCapability.ptzContinuousFocusCapability)
                        {
                            ret.cameras[cameraIndex].ptz.pan = schema.selbevia.com._2008.TORBERIASchema.PTZRepositionTypeCode.relative;
                        }
                        else if ((flags & PTZCapability.ptzAbsolutePanCapability) == PTZCapability.ptzAbsolutePanCapability)
                        {
                            ret.cameras[cameraIndex].ptz.pan = schema.selbevia.com._2008.TORBERIASchema.PTZRepositionTypeCode.absolute;
                        }
                        if ((flags & PTZCapability.ptzContinuousTiltCapability) == PTZCapability.ptzContinuousTiltCapability || (flags & PTZCapability.ptzContinuousIrisCapability) == PTZCapability.ptzContinuousIrisCapability)
                        {
                            ret.cameras[cameraIndex].ptz.tilt = schema.selbevia.com._2008.TORBERIASchema.PTZRepositionTypeCode.relative;
                        }
                        else if ((flags & PTZCapability.ptzAbsoluteTiltCapability) == PTZCapability.ptzAbsoluteTiltCapability)
                        {
                            ret.cameras[cameraIndex].ptz.tilt = schema.selbevia.com._2008.TORBERIASchema.PTZRepositionTypeCode.absolute;
                        }
                        if ((flags & PTZCapability.ptzContinuousZoomCapability) == PTZCapability.ptzContinuousZoomCapability || (flags & PTZCapability.ptzContinuousBrightnessCapability) == PTZCapability.ptzContinuousBrightnessCapability)
                        {
                            ret.cameras[cameraIndex].ptz.zoom = schema.selbevia.com._2008.TORBERIASchema.PTZRepositionTypeCode.relative;
                        }
                        else if ((flags & PTZCapability.ptzAbsoluteZoomCapability) == PTZCapability.ptzAbsoluteZoomCapability)
                        {
                            ret.cameras[cameraIndex].ptz.zoom = schema.selbevia.com._2008.TORBERIASchema.PTZRepositionTypeCode.absolute;
                        }

                        // GotoPreset is again the only flag that turns on ptzcenter.
                        if ((flags & PTZCapability.ptzGotoPresetCapability) == PTZCapability.ptzGotoPresetCapability)
                        {
                            ret.cameras[cameraIndex].ptz.ptzcenter = schema.selbevia.com._2008.TORBERIASchema.YesNoOrBool.yes;
                        }
                        // RelativeMove overrides any absolute axis result to relative and turns on
                        // ptzscalezoom.
                        if ((flags & PTZCapability.ptzRelativeMoveCapabilities) == PTZCapability.ptzRelativeMoveCapabilities)
                        {
                            ret.cameras[cameraIndex].ptz.pan = schema.selbevia.com._2008.TORBERIASchema.PTZRepositionTypeCode.relative;
                            ret.cameras[cameraIndex].ptz.tilt = schema.selbevia.com._2008.TORBERIASchema.PTZRepositionTypeCode.relative;
                            ret.cameras[cameraIndex].ptz.zoom = schema.selbevia.com._2008.TORBERIASchema.PTZRepositionTypeCode.relative;
                            ret.cameras[cameraIndex].ptz.ptzscalezoom = schema.selbevia.com._2008.TORBERIASchema.YesNoOrBool.yes;
                        }

                        // presets stays null unless this camera has a presetMapping property.
                        ret.cameras[cameraIndex].presets = null;
                        getFullInfoAllproperty presetMap = source.allProperties.FirstOrDefault(x => x.name == "presetMapping"
                                                                                           && x.resourceId == cam.cameraId);
                        if (presetMap != null)
                        {
                            // presetMapping holds a JSON object whose values are objects with id
                            // and name; the outer keys are ignored. For
                            // {"k1":{"id":"p1","name":"Gate"}}, one preset is produced with id p1
                            // and name Gate. The array is sized from the parsed dictionary's
                            // Count, and presets keep its enumeration order.
                            Dictionary<string, object> presetDict = WaveVMSApi.Utility.FromJson(presetMap.value.ToString()) as Dictionary<string, object>;
                            ret.cameras[cameraIndex].presets = new schema.selbevia.com._2008.TORBERIASchema.CameraPresetTag[presetDict.Count];
                            int presetIndex = 0;
                            foreach (var entry in presetDict)
                            {
                                ret.cameras[cameraIndex].presets[presetIndex] = new schema.selbevia.com._2008.TORBERIASchema.CameraPresetTag();
                                Dictionary<string, object> presetItem = entry.Value as Dictionary<string, object>;
                                // Each entry must contain both an id key and a name key. A missing
                                // key makes the Dictionary indexer throw KeyNotFoundException.
                                ret.cameras[cameraIndex].presets[presetIndex].presetid = presetItem["id"].ToString();
                                ret.cameras[cameraIndex].presets[presetIndex].presetname = presetItem["name"].ToString();
                                presetIndex++;
                            }
                        }
                    }

                    // cameraIndex advances once per attribute record, keeping pace with the array
                    // that was sized from the list length.
                    cameraIndex++;
                } // for each camera
            } // camera list not null
            return ret;
        }

        #region Presets
        /// <summary>
        /// Stores a preset on a camera, choosing the client from the session stored under
        /// "host:port". No session, or a major version of 4 or 5, goes to
        /// WaveServerAPIClient.CreatePresetPtz; any other major goes to WaveRESTClient. Both calls
        /// pass presetId before presetName, the reverse of this method's parameter order, and both
        /// always use Bearer.
        /// </summary>
        public static void CreatePresetPtz(string hostname, int port, string username, string password, string cameraId, string presetName, string presetId)
        {
            string host = hostname + ":" + port.ToString();
            WaveConnectionSession session;
            WaveConnectionRespository.Instance().Connections.TryGetValue(host, out session);
            // The null test comes first, so session.Version is only indexed on a session that was
            // actually stored.
            if (session == null || session.Version[0] == "4" || session.Version[0] == "5")
            {
                var torberiaWaveClient = new WaveServerAPIClient(host, username, password, "Bearer");
                torberiaWaveClient.CreatePresetPtz(cameraId, presetId, presetName);
            }
            else
            {
                var torberiaWaveClient = new WaveRESTClient(host, username, password, "Bearer");
                torberiaWaveClient.PTZPresetCreateClient(cameraId, presetId, presetName);
            }
        }

        /// <summary>
        /// Uses the same routing as CreatePresetPtz, with awaited calls. As an async void method it
        /// returns to its caller at the first incomplete await, and the caller can neither await
        /// its completion nor catch its exceptions.
        /// </summary>
        public static async void CreatePresetPtzAsync(string hostname, int port, string username, string password, string cameraId, string presetName, string presetId)
        {
            string host = hostname + ":" + port.ToString();
            WaveConnectionSession session;
            WaveConnectionRespository.Instance().Connections.TryGetValue(host, out session);
            if (session == null || session.Version[0] == "4" || session.Version[0] == "5")
            {
                var torberiaWaveClient = new WaveServerAPIClient(host, username, password, "Bearer");
                await torberiaWaveClient.CreatePresetPtzAsync(cameraId, presetId, presetName);
            }
            else
            {
                var torberiaWaveClient = new WaveRESTClient(host, username, password, "Bearer");
                await torberiaWaveClient.PTZPresetCreateAsync(cameraId, presetId, presetName);
            }
        }

        /// <summary>
        /// Moves a camera to a stored preset at the given speed, routing by the stored session's
        /// version. No session gives postActivatePresetPtz. Major 4, or exactly 5.0, gives
        /// ActivatePresetPtz, and any other 5.x gives postActivatePresetPtz. Any other major goes
        /// to WaveRESTClient with Bearer; for example, a session version of 5.1 takes the post
        /// call.
        /// </summary>
        public static void ActivatePresetPtz(string hostname, int port, string authType, string version, string username, string password, string cameraId, string presetId, float speed)
        {
            string host = hostname + ":" + port.ToString();
            WaveConnectionSession session;
            WaveConnectionRespository.Instance().Connections.TryGetValue(host, out session);
            // Without a stored session, GetAuthorizationParam is called first, and a blank result
            // logs and returns without any PTZ call. The repository is then read again, so a
            // session stored since the first lookup decides the route.
            if (session == null)
            {
                var client = new WaveClient(host, username, password, authType);
                string authParam = client.GetAuthorizationParam();
                if (string.IsNullOrWhiteSpace(authParam))
                {
                    Log.TraceLog("ActivatePresetPtz::GetAuthorizationParam fail");
                    return;
                }
                WaveConnectionRespository.Instance().Connections.TryGetValue(host, out session);
            }
            // A session that is still missing after the authorization step falls back to the
            // post-style activation, using the caller's authType.
            if (session == null)
            {
                var torberiaWaveClient = new WaveServerAPIClient(host, username, password, authType);
                torberiaWaveClient.postActivatePresetPtz(cameraId, presetId, speed);
            }
            else if (session.Version[0] == "4")
            {
                var torberiaWaveClient = new WaveServerAPIClient(host, username, password, authType);
                torberiaWaveClient.ActivatePresetPtz(cameraId, presetId, speed);
            }
            else if (session.Version[0] == "5")
            {
                if (session.Version[1] == "0") // Wave 5.0 추가 2022.01.12
                {
                    var torberiaWaveClient = new WaveServerAPIClient(host, username, password, authType);
                    torberiaWaveClient.ActivatePresetPtz(cameraId, presetId, speed);
                }
                else
                {
                    var torberiaWaveClient = new WaveServerAPIClient(host, username, password, authType);
                    torberiaWaveClient.postActivatePresetPtz(cameraId, presetId, speed);
                }
            }
            else
            {
                var torberiaWaveClient = new WaveRESTClient(host, username, password, "Bearer");
                torberiaWaveClient.PTZPresetActivateClient(cameraId, presetId, speed);
            }
        }
        /// <summary>
        /// Awaited form of the overload above. Its authorization probe always uses Bearer, while
        /// the WaveServerAPIClient calls that follow use authType. As async void, its completion
        /// and its errors cannot be observed by the caller.
        /// </summary>
        public static async void ActivatePresetPtzAsync(string hostname, int port, string authType, string version, string username, string password, string cameraId, string presetId, float speed)
        {
            string host = hostname + ":" + port.ToString();

            WaveConnectionSession session;
            WaveConnectionRespository.Instance().Connections.TryGetValue(host, out session);
            if (session == null)
            {
                var client = new WaveClient(host, username, password, "Bearer");
                string authParam = await client.GetAuthorizationParamAsync();
                if (string.IsNullOrWhiteSpace(authParam))
                {
                    Log.TraceLog("ActivatePresetPtzAsync::GetAuthorizationParamAsync fail");
                    return;
                }
                WaveConnectionRespository.Instance().Connections.TryGetValue(host, out session);
            }
            // The routing after the probe matches the synchronous overload call for call; only the
            // awaits differ.
            if (session == null)
            {
                var torberiaWaveClient = new WaveServerAPIClient(host, username, password, authType);
                await torberiaWaveClient.postActivatePresetPtzAsync(cameraId, presetId, speed);
            }
            else if (session.Version[0] == "4")
            {
                var torberiaWaveClient = new WaveServerAPIClient(host, username, password, authType);
                await torberiaWaveClient.ActivatePresetPtzAsync(cameraId, presetId, speed);
            }
            else if (session.Version[0] == "5")
            {
                if (session.Version[1] == "0")// Wave 5.0 추가 2022.01.12
                {
                    var torberiaWaveClient = new WaveServerAPIClient(host, username, password, authType);
                    await torberiaWaveClient.ActivatePresetPtzAsync(cameraId, presetId, speed);
                }
                else
                {
                    var torberiaWaveClient = new WaveServerAPIClient(host, username, password, authType);
                    await torberiaWaveClient.postActivatePresetPtzAsync(cameraId, presetId, speed);
                }
            }
            else
            {
                var torberiaWaveClient = new WaveRESTClient(host, username, password, "Bearer");
                await torberiaWaveClient.PTZPresetActivateAsync(cameraId, presetId, speed);
            }
        }
        /// <summary>
        /// Extension form of ActivatePresetPtz that takes host, port, credentials and AuthType from
        /// a VideoServerAccess, with the same routing. Here the final fallback for a major other
        /// than 4 or 5 uses server.AuthType instead of a fixed Bearer, while the authorization
        /// probe still uses Bearer.
        /// </summary>
        public static void ActivatePresetPtz(this VideoServerAccess server, string cameraId, string presetId, float speed)
        {
            string host = server.hostname + ":" + server.port.ToString();
            WaveConnectionSession session;
            WaveConnectionRespository.Instance().Connections.TryGetValue(host, out session);
            if (session == null)
            {
                var client = new WaveClient(host, server.username, server.password, "Bearer");
                string authParam = client.GetAuthorizationParam();
                if (string.IsNullOrWhiteSpace(authParam))
                {
                    Log.TraceLog("ActivatePresetPtz::GetAuthorizationParam fail");
                    return;
                }
                WaveConnectionRespository.Instance().Connections.TryGetValue(host, out session);
            }
            // If no session is stored even after authorization, the post-style activation is used
            // with the server's own AuthType.
            if (session == null)
            {
                var torberiaWaveClient = new WaveServerAPIClient(host, server.username, server.password, server.AuthType);
                torberiaWaveClient.postActivatePresetPtz(cameraId, presetId, speed);
            }
            else if (session.Version[0] == "4")
            {
                var torberiaWaveClient = new WaveServerAPIClient(host, server.username, server.password, server.AuthType);
                torberiaWaveClient.ActivatePresetPtz(cameraId, presetId, speed);
            }
            else if (session.Version[0] == "5")
            {
                if (session.Version[1] == "0") // Wave 5.0 추가 2022.01.12
                {
                    var torberiaWaveClient = new WaveServerAPIClient(host, server.username, server.password, server.AuthType);
                    torberiaWaveClient.ActivatePresetPtz(cameraId, presetId, speed);
                }
                else
                {
                    var torberiaWaveClient = new WaveServerAPIClient(host, server.username, server.password, server.AuthType);
                    torberiaWaveClient.postActivatePresetPtz(cameraId, presetId, speed);
                }
            }
            else
            {
                var torberiaWaveClient = new WaveRESTClient(host, server.username, server.password, server.AuthType);
                torberiaWaveClient.PTZPresetActivateClient(cameraId, presetId, speed);
            }
        }
        /// <summary>
        /// Awaited form of the VideoServerAccess overload, with the same probe and routing. As
        /// async void, the caller cannot await it or catch its exceptions.
        /// </summary>
        public static async void ActivatePresetPtzAsync(this VideoServerAccess server, string cameraId, string presetId, float speed)
        {
            string host = server.hostname + ":" + server.port.ToString();

            WaveConnectionSession session;
            WaveConnectionRespository.Instance().Connections.TryGetValue(host, out session);
            if (session == null)
            {
                var client = new WaveClient(host, server.username, server.password, "Bearer");
                string authParam = await client.GetAuthorizationParamAsync();
                if (string.IsNullOrWhiteSpace(authParam))
                {
                    Log.TraceLog("ActivatePresetPtzAsync::GetAuthorizationParamAsync fail");
                    return;
                }
                WaveConnectionRespository.Instance().Connections.TryGetValue(host, out session);
            }
            if (session == null)
            {
                var torberiaWaveClient = new WaveServerAPIClient(host, server.username, server.password, server.AuthType);
                await torberiaWaveClient.postActivatePresetPtzAsync(cameraId, presetId, speed);
            }
            else if (session.Version[0] == "4")
            {
                var torberiaWaveClient = new WaveServerAPIClient(host, server.username, server.password, server.AuthType);
                await torberiaWaveClient.ActivatePresetPtzAsync(cameraId, presetId, speed);
            }
            else if (session.Version[0] == "5")
            {
                if (session.Version[1] == "0")// Wave 5.0 추가 2022.01.12
                {
                    var torberiaWaveClient = new WaveServerAPIClient(host, server.username, server.password, server.AuthType);
                    await torberiaWaveClient.ActivatePresetPtzAsync(cameraId, presetId, speed);
                }
                else
                {
                    var torberiaWaveClient = new WaveServerAPIClient(host, server.username, server.password, server.AuthType);
                    await torberiaWaveClient.postActivatePresetPtzAsync(cameraId, presetId, speed);
                }
            }
            else
            {
                var torberiaWaveClient = new WaveRESTClient(host, server.username, server.password, server.AuthType);
                await torberiaWaveClient.PTZPresetActivateAsync(cameraId, presetId, speed);
            }
        }
        #endregion

        #region Recording
        /// <summary>
        /// Turns recording on or off for one device, always using server.AuthType. No stored
        /// session, or any major version other than 4, goes to WaveRESTClient. Only major 4 uses
        /// WaveSystemApiClient.
        /// </summary>
        public static void CameraRecordingEnable(this VideoServerAccess server, string deviceId, bool enable)
        {
            string host = server.hostname + ":" + server.port.ToString();
            WaveConnectionSession session;
            WaveConnectionRespository.Instance().Connections.TryGetValue(host, out session);
            if (session == null)//v5
            {
                var torberiaWaveClient = new WaveRESTClient(host, server.username, server.password, server.AuthType);
                torberiaWaveClient.CameraRecordingEnable(deviceId, enable);
            }
            else
            {
                // Only the first version part is compared, so for example 4.0 and 4.2 both take
                // the system API route.
                if (session.Version[0] == "4")
                {
                    var torberiaWaveClient = new WaveSystemApiClient(host, server.username, server.password, server.AuthType);
                    torberiaWaveClient.CameraRecordingEnable(deviceId, enable);
                }
                else
                {
                    var torberiaWaveClient = new WaveRESTClient(host, server.username, server.password, server.AuthType);
                    torberiaWaveClient.CameraRecordingEnable(deviceId, enable);
                }
            }
        }
        /// <summary>
        /// Uses the same routing as CameraRecordingEnable, with awaited calls. As async void, it
        /// cannot be awaited by the caller.
        /// </summary>
        public static async void CameraRecordingEnableAsync(this VideoServerAccess server, string deviceId, bool enable)
        {
            string host = server.hostname + ":" + server.port.ToString();
            WaveConnectionSession session;
            WaveConnectionRespository.Instance().Connections.TryGetValue(host, out session);
            if (session == null)//v5
            {
                var torberiaWaveClient = new WaveRESTClient(host, server.username, server.password, server.AuthType);
                await torberiaWaveClient.CameraRecordingEnableAsync(deviceId, enable);
            }
            else
            {
                if (session.Version[0] == "4")
                {
                    var torberiaWaveClient = new WaveSystemApiClient(host, server.username, server.password, server.AuthType);
                    await torberiaWaveClient.CameraRecordingEnableAsync(deviceId, enable);
                }
                else
                {
                    var torberiaWaveClient = new WaveRESTClient(host, server.username, server.password, server.AuthType);
                    await torberiaWaveClient.CameraRecordingEnableAsync(deviceId, enable);
                }
            }
        }
        #endregion

        #region CreateEvent
        /// <summary>
        /// Builds a generic event for one camera and sends it according to the stored session. No
        /// session, or any major other than 4, uses postCreateEvent; major 4 uses getCreateEvent.
        /// Every client gets server.AuthType.
        /// </summary>
        public static void CreateEvent(this VideoServerAccess server, string cameraId, string caption, string descript, string state, int duration)
        {
            string host = server.hostname + ":" + server.port.ToString();

            // The UTC instant is read once, so the timestamp and the stamp inside the description
            // always describe the same moment.
            DateTime dt = DateTime.UtcNow;
            CreateEventRequest request = new CreateEventRequest();
            // timestamp is the UTC time in the sortable yyyy-MM-ddTHH:mm:ss form with Z appended.
            // No fractional seconds are sent.
            request.timestamp = dt.ToString("s") + "Z";
            request.caption = caption;
            // description joins caption, descript and the same UTC instant as 14 digits
            // (yyyyMMddHHmmss), separated by single spaces. A null caption or descript becomes
            // empty text in the join.
            request.description = caption + " " + descript + " " + dt.ToString("yyyyMMddHHmmss");
            request.metadata = "";
            Dictionary<string, object> meta = new Dictionary<string, object>();
            List<string> cameraRefs = new List<string>();
            cameraRefs.Add(cameraId);
            meta.Add("cameraRefs", cameraRefs);
            // metadata is JSON of the form {"cameraRefs":["<cameraId>"]}. The list always holds
            // exactly the one id given, so the Count test passes and metadata is never left as the
            // empty string.
            if (cameraRefs.Count > 0)
            {
                request.metadata = WaveVMSApi.Utility.ToJson(meta);
            }
            request.state = state; //GenericEvent
            WaveConnectionSession session;
            WaveConnectionRespository.Instance().Connections.TryGetValue(host, out session);
            if (session == null)
            {
                var torberiaWaveClient = new WaveServerAPIClient(host, server.username, server.password, server.AuthType);
                torberiaWaveClient.postCreateEvent(request);
            }
            else
            {
                // Major 4 uses getCreateEvent. Every other version uses postCreateEvent, the same
                // call that is made when no session is stored.
                if (session == null || session.Version[0] == "4")
                {
                    var torberiaWaveClient = new WaveServerAPIClient(host, server.username, server.password, server.AuthType);
                    torberiaWaveClient.getCreateEvent(request);
                }
                else
                {
                    var torberiaWaveClient = new WaveServerAPIClient(host, server.username, server.password, server.AuthType);
                    torberiaWaveClient.postCreateEvent(request);
                }
            }
        }

        /// <summary>
        /// Builds the same request as CreateEvent and always sends it with getCreateEvent, whatever
        /// session is stored for the host.
        /// </summary>
        public static void getCreateEvent(this VideoServerAccess server, string cameraId, string caption, string descript, string state, int duration)
        {
            string host = server.hostname + ":" + server.port.ToString();

            DateTime dt = DateTime.UtcNow;
            CreateEventRequest request = new CreateEventRequest();
            request.timestamp = dt.ToString("s") + "Z";
            request.caption = caption;
            request.description = caption + " " + descript + " " + dt.ToString("yyyyMMddHHmmss");
            request.metadata = "";
            Dictionary<string, object> meta = new Dictionary<string, object>();
            List<string> cameraRefs = new List<string>();
            cameraRefs.Add(cameraId);
            meta.Add("cameraRefs", cameraRefs);
            if (cameraRefs.Count > 0)
            {
                request.metadata = WaveVMSApi.Utility.ToJson(meta);
            }
            request.state = state; //GenericEvent

            var torberiaWaveClient = new WaveServerAPIClient(host, server.username, server.password, server.AuthType);
            torberiaWaveClient.getCreateEvent(request);
        }

        /// <summary>
        /// Awaited form of getCreateEvent with the same request fields. As async void, the caller
        /// cannot await it.
        /// </summary>
        public static async void getCreateEventAsync(this VideoServerAccess server, string cameraId, string caption, string descript, string state, int duration)
        {
            string host = server.hostname + ":" + server.port.ToString();

            DateTime dt = DateTime.UtcNow;
            CreateEventRequest request = new CreateEventRequest();
            request.timestamp = dt.ToString("s") + "Z";
            request.caption = caption;
            request.description = caption + " " + descript + " " + dt.ToString("yyyyMMddHHmmss");
            request.metadata = "";
            Dictionary<string, object> meta = new Dictionary<string, object>();
            List<string> cameraRefs = new List<string>();
            cameraRefs.Add(cameraId);
            meta.Add("cameraRefs", cameraRefs);
            if (cameraRefs.Count > 0)
            {
                request.metadata = WaveVMSApi.Utility.ToJson(meta);
            }
            request.state = state; //GenericEvent

            var torberiaWaveClient = new WaveServerAPIClient(host, server.username, server.password, server.AuthType);
            await torberiaWaveClient.getCreateEventAsync(request);
        }

        /// <summary>
        /// Builds the same request and always sends it with postCreateEvent, without looking at any
        /// stored session.
        /// </summary>
        public static void postCreateEvent(this VideoServerAccess server, string cameraId, string caption, string descript, string state, int duration)
        {
            string host = server.hostname + ":" + server.port.ToString();

            DateTime dt = DateTime.UtcNow;
            CreateEventRequest request = new CreateEventRequest();
            request.timestamp = dt.ToString("s") + "Z";
            request.caption = caption;
            request.description = caption + " " + descript + " " + dt.ToString("yyyyMMddHHmmss");
            request.metadata = "";
            Dictionary<string, object> meta = new Dictionary<string, object>();
            List<string> cameraRefs = new List<string>();
            cameraRefs.Add(cameraId);
            meta.Add("cameraRefs", cameraRefs);
            if (cameraRefs.Count > 0)
            {
                request.metadata = WaveVMSApi.Utility.ToJson(meta);
            }
            request.state = state; //GenericEvent

            // This synchronous form passes Bearer as the auth type, whereas postCreateEventAsync
            // uses server.AuthType.
            var torberiaWaveClient = new WaveServerAPIClient(host, server.username, server.password, "Bearer");
            torberiaWaveClient.postCreateEvent(request);
        }

        /// <summary>
        /// Awaited form of postCreateEvent, using server.AuthType. As async void, the caller cannot
        /// await it.
        /// </summary>
        public static async void postCreateEventAsync(this VideoServerAccess server, string cameraId, string caption, string descript, string state, int duration)
        {
            string host = server.hostname + ":" + server.port.ToString();

            DateTime dt = DateTime.UtcNow;
            CreateEventRequest request = new CreateEventRequest();
            request.timestamp = dt.ToString("s") + "Z";
            request.caption = caption;
            request.description = caption + " " + descript + " " + dt.ToString("yyyyMMddHHmmss");
            request.metadata = "";
            Dictionary<string, object> meta = new Dictionary<string, object>();
            List<string> cameraRefs = new List<string>();
            cameraRefs.Add(cameraId);
            meta.Add("cameraRefs", cameraRefs);
            if (cameraRefs.Count > 0)
            {
                request.metadata = WaveVMSApi.Utility.ToJson(meta);
            }
            request.state = state; //GenericEvent

            var torberiaWaveClient = new WaveServerAPIClient(host, server.username, server.password, server.AuthType);
            await torberiaWaveClient.postCreateEventAsync(request);
        }
        #endregion

        #region CreateBookmark
        /// <summary>
        /// Sends a caller-built bookmark to WaveRESTClient.CreateBookmarkRecord with
        /// server.AuthType. No stored session is consulted, and the camera id passes through
        /// TrimBrackets twice before use.
        /// </summary>
        public static void CreateBookmark(this VideoServerAccess server, string cameraId, CreateBookmarkDto taskItem)
        {
            string host = server.hostname + ":" + server.port.ToString();
            var torberiaWaveClient = new WaveRESTClient(host, server.username, server.password, server.AuthType);
            torberiaWaveClient.CreateBookmarkRecord(cameraId.TrimBrackets().TrimBrackets(), taskItem);
        }

        /// <summary>
        /// Awaited form of the overload above. As async void, its completion cannot be observed by
        /// the caller.
        /// </summary>
        public static async void CreateBookmarkAsync(this VideoServerAccess server, string cameraId, CreateBookmarkDto taskItem)
        {
            string host = server.hostname + ":" + server.port.ToString();
            var torberiaWaveClient = new WaveRESTClient(host, server.username, server.password, server.AuthType);
            await torberiaWaveClient.CreateBookmarkRecordAsync(cameraId.TrimBrackets().TrimBrackets(), taskItem);
        }

        /// <summary>
        /// Builds the bookmark from plain values and sends it the same way as the DTO overload.
        /// name comes from caption, and durationMs is taken as given in milliseconds.
        /// </summary>
        public static void CreateBookmark(this VideoServerAccess server, string cameraId, string caption, string description, DateTime dtStart, int durationMS)
        {
            string host = server.hostname + ":" + server.port.ToString();

            CreateBookmarkDto taskItem = new CreateBookmarkDto();
            taskItem.name = caption;
            taskItem.description = description;
            // dtStart is converted by LocalDateTimeToUtcMs into the millisecond start time that
            // the request carries.
            taskItem.startTimeMs = WaveVMSApi.Utility.LocalDateTimeToUtcMs(dtStart);
            taskItem.durationMs = durationMS;
            // tags is set to an empty array instead of being left null.
            taskItem.tags = new string[] { };

            var torberiaWaveClient = new WaveRESTClient(host, server.username, server.password, server.AuthType);
            torberiaWaveClient.CreateBookmarkRecord(cameraId.TrimBrackets().TrimBrackets(), taskItem);
        }

        /// <summary>
        /// Awaited form of the value-based overload, building the same fields. As async void, it
        /// cannot be awaited by the caller.
        /// </summary>
        public static async void CreateBookmarkAsync(this VideoServerAccess server, string cameraId, string caption, string description, DateTime dtStart, int durationMS)
        {
            string host = server.hostname + ":" + server.port.ToString();

            CreateBookmarkDto taskItem = new CreateBookmarkDto();
            taskItem.name = caption;
            taskItem.description = description;
            taskItem.startTimeMs = WaveVMSApi.Utility.LocalDateTimeToUtcMs(dtStart);
            taskItem.durationMs = durationMS;
            taskItem.tags = new string[] { };

            var torberiaWaveClient = new WaveRESTClient(host, server.username, server.password, server.AuthType);
            await torberiaWaveClient.CreateBookmarkRecordAsync(cameraId.TrimBrackets().TrimBrackets(), taskItem);
        }

        #endregion

        /// <summary>
        /// Reports whether a camera's recording schedule is enabled. AuthType alone chooses the
        /// API, with no session lookup. Bearer reads schedule.isEnabled from the device record, and
        /// any other value reads scheduleEnabled from the first camera that getCamerasEx returns. A
        /// failed or empty reply gives false.
        /// </summary>
        public static bool IsRecordScheduleEnable(this VideoServerAccess server, string cameraId)
        {
            bool isScheduleEnabled = false;
            string host = server.hostname + ":" + server.port.ToString();
            if (server.AuthType == "Bearer")//wave5
            {
                var wave5Client = new WaveRESTClient(host, server.username, server.password, server.AuthType);
                // The REST client needs Version parsed from server.Version before the call. The
                // field list matches the one that VideoServerGet requests.
                wave5Client.Version = WaveVMSApi.Utility.GetVersionFromVersionString(server.Version);
                var res = wave5Client.getDeviceRecord(cameraId, "id,name,logicalId,isLicenseUsed,status,options.isAudioEnabled,parameters.ptzCapabilities,parameters.ptzActiveObject,schedule.isEnabled");
                if (res.Error == 0 && res.Response != null)
                {
                    isScheduleEnabled = res.Response.schedule.isEnabled;
                }
            }
            else//Wave4
            {
                WaveServerAPIClient wave4Client = new WaveServerAPIClient(host, server.username, server.password, server.AuthType);
                var res = wave4Client.getCamerasEx(cameraId);
                if (res.Error == 0 && res.Cameras != null && res.Cameras.Length > 0)
                {
                    // Only the first returned camera is read, even if the reply holds more than
                    // one.
                    isScheduleEnabled = res.Cameras[0].scheduleEnabled;
                }
            }

            return isScheduleEnabled;
        }
    }
}
