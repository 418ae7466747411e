/*
 * Serves NetBox's SOAP configuration and trigger calls. The HTTP listener hands each request to
 * Add, which queues it. The worker that Start launches takes requests one at a time in arrival
 * order. For each one it checks Basic credentials, refuses work while the licence is expired, and
 * deserializes the Body's first element into the message type of the same name for Handle. Handle
 * edits and saves the shared settings, restarts the video-server connection or drives cameras.
 * Answer wraps the reply, or a SOAP Fault, in an envelope.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using LicenseClientCS;
using LicenseWebAPI.Local;
using schema.selbevia.com._2008.TORBERIASchema;
using Utility.Debug;
using WaveVMSApi;

namespace WaveTorberiaService
{
    /// <summary>
    /// Answers NetBox's SOAP 1.2 requests on /Config/ and /Trigger/. The listener queues each
    /// request with Add, and one worker answers them in turn: HTTP Basic credentials (ConfigKey for
    /// /Config/, ActionKey for /Trigger/), the licence gate, then the Body's message.
    /// </summary>
    class TORBERIAManageProcess : IDisposable
    {
        /// <summary>
        /// Created when the type is first used. Start, Instance and Add all work on this one
        /// object.
        /// </summary>
        static TORBERIAManageProcess instance = new TORBERIAManageProcess();

        /// <summary>
        /// A message is chosen by comparing the Body element's local name with these class names,
        /// so each class name must equal its XML element name.
        /// </summary>
        static readonly Type[] ConfigMessages = { typeof(GetConfigRequest), typeof(SetConfigRequest), typeof(RemoveConfigRequest) };
        static readonly Type[] TriggerMessages = { typeof(ChangeCameraPositionRequest), typeof(RecordRequest) };
        /// <summary>
        /// Stays the reply's action whenever processing fails before the request's own action is
        /// read.
        /// </summary>
        const string FaultAction = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault";
        const string Anonymous = "http://www.w3.org/2005/08/addressing/anonymous";

        /// <summary>
        /// Unbounded queue: listener threads add to it and the single worker takes from it, so
        /// requests never run at the same time.
        /// </summary>
        BlockingCollection<HttpListenerContext> queue = new BlockingCollection<HttpListenerContext>();
        /// <summary>
        /// Both fields are set only by Start, so Start must run before Dispose.
        /// </summary>
        CancellationTokenSource stop;
        Task worker;

        public static TORBERIAManageProcess Instance()
        {
            return instance;
        }

        /// <summary>
        /// Starts the worker and returns at once; disposing the result stops the worker.
        /// </summary>
        public static Task<IDisposable> Start()
        {
            // LongRunning gives the worker its own thread, because Take blocks for as long as the
            // queue is empty.
            instance.stop = new CancellationTokenSource();
            CancellationToken token = instance.stop.Token;
            instance.worker = Task.Factory.StartNew(() => instance.Run(token), TaskCreationOptions.LongRunning);
            // The task is already complete when returned; the worker keeps running until the
            // result is disposed.
            return Task.FromResult<IDisposable>(instance);
        }

        public void Add(HttpListenerContext context)
        {
            queue.Add(context);
        }

        public void Dispose()
        {
            // Cancel makes the blocked Take throw, and Run ends. Wait returns once any reply in
            // progress is written; requests still in the queue are left unanswered.
            stop.Cancel();
            worker.Wait();
        }

        private void Run(CancellationToken token)
        {
            try
            {
                while (true)
                {
                    HttpListenerContext context = queue.Take(token);
                    try
                    {
                        // The catch is per request, so one failed reply does not stop the worker
                        // from taking the next request.
                        Answer(context);
                    }
                    catch (Exception e)
                    {
                        // The reply could not be written, e.g. NetBox closed the connection.
                        Log.TraceLog(e);
                    }
                }
            }
            catch (OperationCanceledException)
            {
            }
        }

        private void Answer(HttpListenerContext context)
        {
            TORBERIAServiceConfigFile config = TORBERIAServiceConfigFile.Instance();
            // Case-insensitive, so a path such as /trigger/x counts as a trigger. Every other
            // path, /Config/ included, is checked against ConfigKey.
            bool trigger = context.Request.Url.AbsolutePath.StartsWith("/Trigger/", StringComparison.OrdinalIgnoreCase);
            UserAccount key = trigger ? config.ActionKey : config.ConfigKey;
            // Exact string comparison with the expected header. Example: user "a" and password "b"
            // give "a:b", Base64 "YTpi", so only "Basic YTpi" passes. "basic YTpi" or extra spaces
            // fail.
            if (context.Request.Headers["Authorization"] != "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(key.Username + ":" + key.Password)))
            {
                // A 401 with a Basic challenge and no body, so a client can retry with
                // credentials. No SOAP envelope is sent.
                context.Response.StatusCode = 401;
                context.Response.AddHeader("WWW-Authenticate", "Basic realm=\"" + ServiceControl.ServiceName + "\"");
                context.Response.Close();
                return;
            }

            // Defaults for the reply: an empty Body, the fault action and status 200. The code
            // below replaces them on success or failure.
            XDocument body = new XDocument();
            string action = FaultAction;
            int status = 200;
            try
            {
                // The licence check comes before the request body is read. While the licence is
                // expired, every request gets a Receiver fault.
                if (LicenseClientFile.GetInstance().IsExpired())
                {
                    string message = LicenseClientFile.GetInstance().StatusMessage();
                    // A plain Exception, so the reply is a 500 Receiver fault. An empty status
                    // message falls back to the no-licence text.
                    throw new Exception(string.IsNullOrWhiteSpace(message) ? LicenseClient.LicensePage_No_License : message);
                }

                XDocument envelope = XDocument.Load(context.Request.InputStream);
                // Only the first child of a SOAP 1.2 Body is used. A missing Body leaves element
                // null, and the lookup below then finds no type.
                XElement element = envelope.Root.Element(s2ncEventProxy.soap + "Body")?.Elements().FirstOrDefault();
                Type type = (trigger ? TriggerMessages : ConfigMessages).FirstOrDefault(x => x.Name == element?.Name.LocalName);
                if (type == null)
                {
                    throw new ArgumentException("Unknown message: " + (element?.Name.ToString() ?? "no SOAP 1.2 Body"));
                }
                // A Body that does not fit the type makes Deserialize throw
                // InvalidOperationException, which is answered as a 400 Sender fault.
                object reply = Handle(new XmlSerializer(type).Deserialize(element.CreateReader()), context.Request.RemoteEndPoint.Address.ToString());
                if (reply != null)
                {
                    using (XmlWriter writer = body.CreateWriter())
                    {
                        new XmlSerializer(reply.GetType()).Serialize(writer, reply);
                    }
                }
                // The reply's action is the request's with "Response" appended.
                action = (string)envelope.Root.Element(s2ncEventProxy.soap + "Header")?.Element(s2ncEventProxy.wsa + "Action") + "Response";
            }
            catch (Exception e)
            {
                Log.TraceLog(e);
                // SOAP 1.2: the sender's fault (its message) gets 400, the service's 500.
                bool sender = e is ArgumentException || e is XmlException || e is InvalidOperationException;
                status = sender ? 400 : 500;
                body = new XDocument(new XElement(s2ncEventProxy.soap + "Fault",
                    new XElement(s2ncEventProxy.soap + "Code", new XElement(s2ncEventProxy.soap + "Value", sender ? "soap:Sender" : "soap:Receiver")),
                    new XElement(s2ncEventProxy.soap + "Reason", new XElement(s2ncEventProxy.soap + "Text", new XAttribute(XNamespace.Xml + "lang", "en"), e.GetBaseException().Message))));
            }

            // Faults and replies share one envelope shape, and both addresses are set to the
            // anonymous address.
            byte[] bytes = Encoding.UTF8.GetBytes(s2ncEventProxy.CreateRequestXMLString(action, Anonymous, Anonymous, body));
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/soap+xml; charset=utf-8";
            // The length is set from the encoded bytes before writing, so it counts bytes, not
            // characters.
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        /// <summary>
        /// Does what the message asks and returns the reply, or null for an empty Body (RecordRequest
        /// has no reply type).
        /// </summary>
        private object Handle(object request, string remoteAddress)
        {
            TORBERIAServiceConfigFile config = TORBERIAServiceConfigFile.Instance();
            // Type patterns pick the branch; a message type listed in neither array cannot reach
            // this switch.
            switch (request)
            {
                case GetConfigRequest get:
                    tVideoAccessToken token = get.videoaccesstoken;
                    // The port arrives as text and is parsed here. A malformed port throws
                    // FormatException, which is answered as a 500.
                    return GetConfig(get.ovidversion, token, TORBERIAWaveHelper.VideoServerGet(token.hostname, int.Parse(token.port), token.username, token.password));

                case SetConfigRequest set:
                    // One video server only (TorberiaService.VideoServerStart): the new one
                    // replaces the stored one, and NetBox's entry replaces its earlier one.
                    config.NetBoxs.RemoveAll(x => x.EventServiceAddress == set.eventserviceaddr);
                    config.NetBoxs.Add(new NetboxServer() { EventServiceAddress = set.eventserviceaddr, VideoAccessAddress = set.videoaccesstoken.hostname, RemoteAddress = remoteAddress });
                    // The video connection is stopped before the stored server changes and started
                    // again only after the new settings are saved.
                    TorberiaService.VideoServerStop();
                    VideoServerAccess server = new VideoServerAccess() { hostname = set.videoaccesstoken.hostname, port = int.Parse(set.videoaccesstoken.port), username = set.videoaccesstoken.username, password = set.videoaccesstoken.password };
                    // Clearing first leaves at most one stored video server, which SingleOrDefault
                    // in the trigger branches depends on.
                    config.VideoAccessTokens.Clear();
                    config.VideoAccessTokens.Add(server);
                    config.Save();
                    TorberiaService.VideoServerStart();
                    GetConfigResponse r = GetConfig(set.ovidversion, set.videoaccesstoken, server.SystemInfo);
                    return new SetConfigResponse(r.ovidversion, r.timestamp, r.configured, r.configuredby, r.serverlogin, r.settableparms, r.videoserver, r.vendorparms);

                case RemoveConfigRequest remove:
                    // The connection is stopped and the file saved only when a server of that
                    // system name exists. The reply is empty either way.
                    if (config.VideoAccessTokens.Any(x => x.systemname == remove.systemname))
                    {
                        TorberiaService.VideoServerStop();
                        config.VideoAccessTokens.RemoveAll(x => x.systemname == remove.systemname);
                        config.Save();
                    }
                    return new RemoveConfigResponse();

                case ChangeCameraPositionRequest position:
                    // SingleOrDefault gives null when no server is stored, and Camera then throws
                    // "Unknown camera". It throws InvalidOperationException if more than one is
                    // stored.
                    server = config.VideoAccessTokens.SingleOrDefault();
                    cameraDesc camera = Camera(server, position.cameraid);
                    server.ActivatePresetPtz(camera.cameraid, position.presetid, 1f);
                    return new ChangeCameraPositionResponse(DateTime.UtcNow, server.SystemInfo.serveraddr, camera.cameraid, camera.cameraname, position.presetid);

                case RecordRequest record:
                    // Recording has no reply type, so the code falls through to null and the reply
                    // Body is empty.
                    Record(record, config.Recording, config.VideoAccessTokens.SingleOrDefault());
                    break;
            }
            return null;
        }

        /// <summary>
        /// What is stored for the video server of token, and what the server itself reported
        /// (null when it could not be logged in to).
        /// </summary>
        private static GetConfigResponse GetConfig(protoVersion version, tVideoAccessToken token, tVideoServer videoServer)
        {
            TORBERIAServiceConfigFile config = TORBERIAServiceConfigFile.Instance();
            // The last NetBox entry that names this host, so the most recently stored one wins.
            NetboxServer netbox = config.NetBoxs.LastOrDefault(x => x.VideoAccessAddress == token.hostname);
            // The port is compared as text, so "80" matches a stored 80 but "080" does not.
            bool configured = config.VideoAccessTokens.Any(x => x.hostname == token.hostname && x.port.ToString() == token.port);
            tSettableParms settable = new tSettableParms() { systemnameSettableSpecified = true, cameranameSettableSpecified = true, prerollSettableSpecified = true };
            // serverlogin is true only when the video server could be logged in to. The server
            // list then holds it alone and is empty otherwise.
            return new GetConfigResponse(version, DateTime.UtcNow, configured, netbox?.RemoteAddress, videoServer != null, settable,
                videoServer == null ? new tVideoServer[0] : new[] { videoServer }, null);
        }

        /// <summary>
        /// Starts or stops recording the camera in the ways the stored RecordingOption switches on.
        /// </summary>
        private static void Record(RecordRequest request, RecordingOption option, VideoServerAccess server)
        {
            cameraDesc camera = Camera(server, request.cameraid);
            // Any action other than start is treated as a stop.
            bool start = request.action == RecordActionCode.start;
            // The duration is an xs:duration; for example "PT30S" becomes 30 seconds, and an empty
            // value becomes zero.
            TimeSpan duration = string.IsNullOrWhiteSpace(request.duration) ? TimeSpan.Zero : XmlConvert.ToTimeSpan(request.duration);
            if (option.RecordOnOff)
            {
                server.CameraRecordingEnable(camera.cameraid, start);
            }
            if (option.GenericEvent)
            {
                // Whole seconds, truncated, so "PT1.5S" sends 1.
                server.CreateEvent(camera.cameraid, start ? option.StartEvent : option.StopEvent, camera.cameraname, (start ? EnumEventState.active : EnumEventState.inactive).ToString(), (int)duration.TotalSeconds);
            }
            // One bookmark a recording, from its start over the duration asked for.
            if (option.Bookmark && start)
            {
                // The bookmark name joins prefix, camera name and suffix; for example "N-" +
                // "Door" + "-1" gives "N-Door-1". It starts at local time now and lasts for the
                // duration in milliseconds, so "PT30S" gives 30000.
                server.CreateBookmark(camera.cameraid, option.NamePrefix + camera.cameraname + option.NameSuffix, "", DateTime.Now, (int)duration.TotalMilliseconds);
            }
        }

        /// <summary>
        /// The camera of that id among those the video server reported.
        /// </summary>
        private static cameraDesc Camera(VideoServerAccess server, string cameraid)
        {
            // A null server leaves camera null, so a missing video server and an unknown id both
            // end in the same ArgumentException.
            cameraDesc camera = server?.Cameras.FirstOrDefault(x => x.cameraid == cameraid.TrimBrackets());
            if (camera == null)
            {
                throw new ArgumentException("Unknown camera: " + cameraid);
            }
            return camera;
        }
    }
}
