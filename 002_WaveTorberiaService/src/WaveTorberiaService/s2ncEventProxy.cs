/*
 * Sends event and motion-event reports to a remote logger as SOAP 1.2 messages over plain HTTP.
 * Each call serializes its request object with XmlSerializer, wraps it with CreateRequestXMLString
 * in an envelope carrying WS-Addressing headers, and POSTs it to /Logger on HostAddress. The
 * blocking methods drive HttpWebRequest through begin/end callbacks and wait on a ManualResetEvent
 * that a reply, an error or a timeout sets; the Async methods perform the same exchange with
 * HttpClient. One static timeout is shared by every instance, and the field-by-field overloads
 * only fill a request object and delegate.
 */
using schema.selbevia.com._2008.TORBERIASchema;
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Security;
using System.Security.Policy;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace WaveTorberiaService
{
    /// <summary>
    /// s2nc 반독서버 Event 송신 relayclass
    /// </summary>
    public class s2ncEventProxy
    {
        /// <summary>
        /// Timeout in milliseconds, static and so shared by all instances. The blocking methods use
        /// it for every HttpWebRequest timeout and for both thread-pool waits; the Async methods
        /// divide it by 1000 to get whole seconds.
        /// </summary>
        static int _ConnectionTimeout = 10000;

        /// <summary>
        /// Setting this changes the timeout for every later call on every proxy, not only on this
        /// instance.
        /// </summary>
        public static int ConnectionTimeout
        {
            get { return _ConnectionTimeout; }
            set { _ConnectionTimeout = value; }
        }
        public string HostAddress { get; set; }
        /// <summary>
        /// When null or empty, requests use the process's default credentials and Password is
        /// ignored.
        /// </summary>
        public string Username { get; set; }
        public string Password { get; set; }

        /// <summary>
        /// The account the proxy was built with, or the process's own credentials when it has none.
        /// </summary>
        ICredentials ReportCredentials
        {
            get { return string.IsNullOrEmpty(Username) ? CredentialCache.DefaultCredentials : new NetworkCredential(Username, Password); }
        }

        /// <summary>
        /// Only stores the values; nothing is validated, and no connection is made until a report
        /// is sent.
        /// </summary>
        public s2ncEventProxy(string hostaddr, string username, string password)
        {
            HostAddress = hostaddr;
            Username = username;
            Password = password;
            
        }

        /// <summary>
        /// XML namespaces for the envelope. CreateRequestXMLString uses soap, wsa and torberia;
        /// soap and env hold the same URI, and soap and wsa are internal, so the rest of the
        /// assembly can build names in the same namespaces.
        /// </summary>
        internal static XNamespace soap = "http://www.w3.org/2003/05/soap-envelope";
        static XNamespace xsi = "http://www.w3.org/2001/XMLSchema-instance";
        static XNamespace xsd = "http://www.w3.org/2001/XMLSchema";
        internal static XNamespace wsa = "http://schemas.xmlsoap.org/ws/2004/08/addressing";
        static XNamespace wsse = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd";
        static XNamespace wsu = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-utility-1.0.xsd";
        static XNamespace env = "http://www.w3.org/2003/05/soap-envelope";

        static XNamespace cmd = "http://schema.selbevia.com/2008/TORBERIA/VideoService/Config/";
        static XNamespace torberia = "http://schema.selbevia.com/2008/TORBERIASchema";
        static XNamespace xml = "http://www.w3.org/XML/1998/namespace";

        /// <summary>
        /// Posts one event report and blocks the calling thread until the exchange finishes, fails
        /// or times out. The reply body is written to the trace log but not parsed, and the
        /// response local is never assigned, so callers receive null.
        /// </summary>
        public ReportEventResponse ReportEvent(ReportEventRequest request)
        {

            ReportEventResponse response = null;

            string httpMethod = "POST";
            string reqUrlPath = "/Logger";
            string reqUrlQuery = "";

            // The request is serialized straight into an XDocument through its writer, which is
            // flushed and closed so the document is complete before CreateRequestXMLString reads
            // its root.
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(ReportEventRequest));
            XDocument doc = new XDocument(new XDeclaration("1.0", "utf-8", "yes"));

            XmlWriter xmlWriter = doc.CreateWriter();
            xmlSerializer.Serialize(xmlWriter, request);

            xmlWriter.Flush();
            xmlWriter.Close();
            // The Action URI names the operation on the logger; ReplyTo and To both use the
            // WS-Addressing anonymous URI.
            string action = @"http://schema.selbevia.com/2008/Logger/EventReport";
            string replyTo = @"http://www.w3.org/2005/08/addressing/anonymous";
            string to = @"http://www.w3.org/2005/08/addressing/anonymous";

            string reqBody = CreateRequestXMLString(action, replyTo, to, doc);

            Uri HostUri = new Uri($"{Uri.UriSchemeHttp}{Uri.SchemeDelimiter}{this.HostAddress}");
            Uri path = new Uri(($"{reqUrlPath}{ reqUrlQuery}"), UriKind.Relative);
            UriBuilder uriBuilder = new UriBuilder(new Uri(HostUri, path));
            Utility.Debug.Log.TraceLog(uriBuilder.ToString());

            // The full envelope, including the serialized request, goes to the trace log before
            // anything is sent.
            Utility.Debug.Log.TraceLog(reqBody);


            HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(uriBuilder.ToString());
            webRequest.Method = httpMethod;


            webRequest.Credentials = ReportCredentials;

            // Accepts a server certificate only when validation reports no policy errors, and logs
            // each time the check is made.
            webRequest.ServerCertificateValidationCallback += (requestMessage, certificate, chain, sslErrors) =>
            {
                Utility.Debug.Log.DebugLog("ServerCertificateValidationCallback");
                return sslErrors == SslPolicyErrors.None;
            };

            // The same millisecond value limits the whole request, the wait for a 100-Continue
            // reply, and each stream read or write.
            webRequest.Timeout = _ConnectionTimeout;
            webRequest.ContinueTimeout = _ConnectionTimeout;
            webRequest.ReadWriteTimeout = _ConnectionTimeout;
            // Declared as the SOAP 1.2 media type with UTF-8, matching the encoding of the bytes
            // written below.
            webRequest.ContentType = "application/soap+xml; charset=utf-8;";


            // Released by whichever path ends the exchange: the response callback after reading or
            // failing, a timeout in either registered wait, or an exception while writing the
            // body. Being a ManualResetEvent, it stays signaled if Set is called a second time.
            System.Threading.ManualResetEvent allDone = new System.Threading.ManualResetEvent(false);

            // Step one obtains the request stream asynchronously, passing webRequest as state so
            // the callback can recover the request from AsyncState.
            var request_async = webRequest.BeginGetRequestStream(new AsyncCallback((asyncResult1) =>
            {

                HttpWebRequest request1 = (HttpWebRequest)asyncResult1.AsyncState;
                try
                {

                    Stream postStream = request1.EndGetRequestStream(asyncResult1);

                    // The body is encoded as UTF-8 to match the content type, and closing the
                    // stream ends the upload. The response is then begun, and a one-shot wait is
                    // registered on its handle. If that handle is not signaled within
                    // ConnectionTimeout milliseconds, the wait aborts the request and sets
                    // allDone; otherwise it runs with timedOut false and does nothing.
                    byte[] byteArray = Encoding.UTF8.GetBytes(reqBody);
                    postStream.Write(byteArray, 0, byteArray.Length);
                    postStream.Close();
                    // Start the asynchronous operation to get the response
                    ThreadPool.RegisterWaitForSingleObject(request1.BeginGetResponse(new AsyncCallback((asyncResult2) =>
                    {
                        HttpWebRequest request2 = (HttpWebRequest)asyncResult2.AsyncState;
                        try
                        {

                            // EndGetResponse throws for an error status, a network failure or an
                            // aborted request. The catch only logs, and allDone is set after it in
                            // every case, so the caller is released.
                            HttpWebResponse response2 = (HttpWebResponse)request2.EndGetResponse(asyncResult2);

                            using (var stream = response2.GetResponseStream())
                            using (var sr = new StreamReader(stream))
                            {
                                string rspTxt = sr.ReadToEnd();
                                Utility.Debug.Log.TraceLog("ReportEvent Response: {0}", rspTxt);
                            }
                            response2.Close();

                        }
                        catch (Exception ex)
                        {
                            Utility.Debug.Log.TraceLog(ex);
                        }
                        allDone.Set();
                        return;
                    }), request1).AsyncWaitHandle, new WaitOrTimerCallback((state, timedOut) =>
                    {
                        // check if the http request timed out
                        if (timedOut)
                        {
                            // state is request1, passed in as asyncResult1.AsyncState, so the cast
                            // finds the request to abort.
                            var timedOutRequest = state as HttpWebRequest;
                            if (timedOutRequest != null)
                            {
                                // Abort the request
                                timedOutRequest.Abort();
                            }
                            allDone.Set();
                        }
                    }), asyncResult1.AsyncState, ConnectionTimeout, true);

                }
                catch (Exception ex)
                {
                    // A failure to get or write the request stream, including one after an abort
                    // by the outer timeout, ends the exchange here without starting a response.
                    Utility.Debug.Log.TraceLog(ex);
                    allDone.Set();
                }

            }), webRequest);

            // Guards step one: if the request stream is not ready within ConnectionTimeout
            // milliseconds, the request is aborted and the caller released. With the default of
            // 10000, the stream phase and the response phase each get their own 10 s limit, one
            // after the other, before the wait below returns.
            ThreadPool.RegisterWaitForSingleObject(request_async.AsyncWaitHandle, new WaitOrTimerCallback((state, timedOut) =>
            {
                // check if the http request timed out
                if (timedOut)
                {
                    var timedOutRequest = state as HttpWebRequest;
                    if (timedOutRequest != null)
                    {
                        // Abort the request
                        timedOutRequest.Abort();
                    }
                    allDone.Set();
                }

            }), webRequest, ConnectionTimeout, true);

            // <- marks the end of the async flow
            allDone.WaitOne();

            webRequest = null;
            return response;

        }

        /// <summary>
        /// Copies each argument into a new ReportEventRequest and makes the blocking call,
        /// discarding its result, so this overload also blocks until the exchange ends.
        /// </summary>
        public void ReportEvent(DateTime timestamp, TORBERIAEventReasonCode reasoncode, string messagetext, string serveraddr, string systemname, string cameraid, string cameraname, string recordingid, DateTime recordingstart, DateTime recordingstop)
        {
            //1. create Request
            ReportEventRequest request = new ReportEventRequest();
            request.timestamp = timestamp;
            request.reasoncode = reasoncode;
            request.messagetext = messagetext;
            request.serveraddr = serveraddr;
            request.systemname = systemname;
            request.cameraid = cameraid;
            request.cameraname = cameraname;
            request.recordingid = recordingid;
            request.recordingstart = recordingstart;
            request.recordingstop = recordingstop;
            //2. CallTheService
            ReportEvent(request);

        }

        /// <summary>
        /// Posts one event report with HttpClient and completes when the exchange ends. A
        /// non-success status makes EnsureSuccessStatusCode throw, and that exception is logged; a
        /// TaskCanceledException, which a timeout raises, is caught without logging. In both cases
        /// the client is disposed and the unassigned local, null, is returned.
        /// </summary>
        public async System.Threading.Tasks.Task<ReportEventResponse> ReportEventAsync(ReportEventRequest request)
        {
            ReportEventResponse response = null;
            // PostAsync supplies the verb, POST.
            string reqUrlPath = "/Logger";
            string reqUrlQuery = "";

            XmlSerializer xmlSerializer = new XmlSerializer(typeof(ReportEventRequest));
            XDocument doc = new XDocument(new XDeclaration("1.0", "utf-8", "yes"));

            XmlWriter xmlWriter = doc.CreateWriter();
            xmlSerializer.Serialize(xmlWriter, request);

            xmlWriter.Flush();
            xmlWriter.Close();
            string action = @"http://schema.selbevia.com/2008/Logger/EventReport";
            string replyTo = @"http://www.w3.org/2005/08/addressing/anonymous";
            string to = @"http://www.w3.org/2005/08/addressing/anonymous";

            string reqBody = CreateRequestXMLString(action, replyTo, to, doc);

            Uri HostUri = new Uri($"{Uri.UriSchemeHttp}{Uri.SchemeDelimiter}{this.HostAddress}", UriKind.Absolute);
            Uri path = new Uri(($"{reqUrlPath}{ reqUrlQuery}"), UriKind.Relative);
            UriBuilder uriBuilder = new UriBuilder(new Uri(HostUri, path));
            Utility.Debug.Log.TraceLog(uriBuilder.ToString());

            Utility.Debug.Log.TraceLog(reqBody);

            // A new handler and client are built for every call, with the same credentials and
            // certificate rule as the blocking path.
            var handler = new HttpClientHandler();

            handler.Credentials = ReportCredentials;


            handler.ServerCertificateCustomValidationCallback = (requestMessage, certificate, chain, sslErrors) =>
            {
                return sslErrors == SslPolicyErrors.None;
            };
            Utility.Debug.Log.TraceLog(reqBody);
            var client = new HttpClient(handler);
            try
            {
                // Whole seconds are taken from the milliseconds by integer division: 10000 gives
                // 10 s, and 2500 gives 2 s.
                client.Timeout = new TimeSpan(0, 0, _ConnectionTimeout / 1000);
                // StringContent adds charset=utf-8 to application/soap+xml, so the header matches
                // the blocking path's content type apart from its trailing semicolon.
                var contentBody = new StringContent(reqBody, Encoding.UTF8, "application/soap+xml");
                HttpResponseMessage webresponse = await client.PostAsync(uriBuilder.ToString(), contentBody);
                webresponse.EnsureSuccessStatusCode();//If we did not receive a success response, then throw an exception
                string result = await webresponse.Content.ReadAsStringAsync();

                Utility.Debug.Log.TraceLog("ReportEventAsync Response: {0}", result);
            }
            catch (TaskCanceledException)
            {
                //timeout
            }
            catch (Exception ex)
            {
                Utility.Debug.Log.TraceLog(ex);
            }
            // Disposing the client also disposes the handler it was constructed with.
            client.Dispose();
            return response;
        }

        /// <summary>
        /// Builds a ReportEventRequest from the arguments and awaits the request-based overload,
        /// passing on its result.
        /// </summary>
        public async System.Threading.Tasks.Task<ReportEventResponse> ReportEventAsync(DateTime timestamp, TORBERIAEventReasonCode reasoncode, string messagetext, string serveraddr, string systemname, string cameraid, string cameraname, string recordingid, DateTime recordingstart, DateTime recordingstop)
        {
            //1. create Request
            ReportEventRequest request = new ReportEventRequest();
            request.timestamp = timestamp;
            request.reasoncode = reasoncode;
            request.messagetext = messagetext;
            request.serveraddr = serveraddr;
            request.systemname = systemname;
            request.cameraid = cameraid;
            request.cameraname = cameraname;
            request.recordingid = recordingid;
            request.recordingstart = recordingstart;
            request.recordingstop = recordingstop;
            //2. CallTheService
            return await ReportEventAsync(request);
        }

        /// <summary>
        /// Follows the same blocking flow as ReportEvent, but serializes a ReportMotionEventRequest
        /// and sends the MotionEventReport action to the same /Logger path; it also returns null.
        /// </summary>
        public ReportMotionEventResponse ReportMotionEvent(ReportMotionEventRequest request)
        {

            ReportMotionEventResponse response = null;

            string httpMethod = "POST";
            string reqUrlPath = "/Logger";
            string reqUrlQuery = "";

            XmlSerializer xmlSerializer = new XmlSerializer(typeof(ReportMotionEventRequest));
            XDocument doc = new XDocument(new XDeclaration("1.0", "utf-8", "yes"));

            XmlWriter xmlWriter = doc.CreateWriter();
            xmlSerializer.Serialize(xmlWriter, request);

            xmlWriter.Flush();
            xmlWriter.Close();
            string action = @"http://schema.selbevia.com/2008/Logger/MotionEventReport";
            string replyTo = @"http://www.w3.org/2005/08/addressing/anonymous";
            string to = @"http://www.w3.org/2005/08/addressing/anonymous";

            string reqBody = CreateRequestXMLString(action, replyTo, to, doc);

            Uri HostUri = new Uri($"{Uri.UriSchemeHttp}{Uri.SchemeDelimiter}{this.HostAddress}");
            Uri path = new Uri(($"{reqUrlPath}{reqUrlQuery}"), UriKind.Relative);
            UriBuilder uriBuilder = new UriBuilder(new Uri(HostUri, path));
            Utility.Debug.Log.TraceLog(uriBuilder.ToString());

            Utility.Debug.Log.TraceLog(reqBody);


            HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(uriBuilder.ToString());
            webRequest.Method = httpMethod;


            webRequest.Credentials = ReportCredentials;

            webRequest.ServerCertificateValidationCallback += (requestMessage, certificate, chain, sslErrors) => 
            {
                Utility.Debug.Log.DebugLog("ServerCertificateValidationCallback");
                return sslErrors == SslPolicyErrors.None;
            };

            webRequest.Timeout = _ConnectionTimeout;
            webRequest.ContinueTimeout = _ConnectionTimeout;
            webRequest.ReadWriteTimeout = _ConnectionTimeout;
            webRequest.ContentType = "application/soap+xml; charset=utf-8;";


            System.Threading.ManualResetEvent allDone = new System.Threading.ManualResetEvent(false);

            // Runs the same two-phase chain as ReportEvent: the request stream, then the response,
            // each under its own one-shot timeout that aborts the request and releases the caller.
            var request_async = webRequest.BeginGetRequestStream(new AsyncCallback((asyncResult1) =>
            {

                HttpWebRequest request1 = (HttpWebRequest)asyncResult1.AsyncState;
                try
                {

                    Stream postStream = request1.EndGetRequestStream(asyncResult1);

                    byte[] byteArray = Encoding.UTF8.GetBytes(reqBody);
                    postStream.Write(byteArray, 0, byteArray.Length);
                    postStream.Close();
                    // Start the asynchronous operation to get the response
                    ThreadPool.RegisterWaitForSingleObject(request1.BeginGetResponse(new AsyncCallback((asyncResult2) =>
                    {
                        HttpWebRequest request2 = (HttpWebRequest)asyncResult2.AsyncState;
                        try
                        {

                            HttpWebResponse response2 = (HttpWebResponse)request2.EndGetResponse(asyncResult2);

                            using (var stream = response2.GetResponseStream())
                            using (var sr = new StreamReader(stream))
                            {
                                string rspTxt = sr.ReadToEnd();
                                Utility.Debug.Log.TraceLog("ReportMotionEvent Response: {0}", rspTxt);
                            }
                            response2.Close();

                        }
                        catch (Exception ex)
                        {
                            Utility.Debug.Log.TraceLog(ex);
                        }
                        allDone.Set();
                        return;
                    }), request1).AsyncWaitHandle, new WaitOrTimerCallback((state, timedOut) =>
                    {
                        // check if the http request timed out
                        if (timedOut)
                        {
                            var timedOutRequest = state as HttpWebRequest;
                            if (timedOutRequest != null)
                            {
                                // Abort the request
                                timedOutRequest.Abort();
                            }
                            allDone.Set();
                        }
                    }), asyncResult1.AsyncState, ConnectionTimeout, true);

                }
                catch (Exception ex)
                {
                    Utility.Debug.Log.TraceLog(ex);
                    allDone.Set();
                }

            }), webRequest);

            ThreadPool.RegisterWaitForSingleObject(request_async.AsyncWaitHandle, new WaitOrTimerCallback((state, timedOut) =>
            {
                // check if the http request timed out
                if (timedOut)
                {
                    var timedOutRequest = state as HttpWebRequest;
                    if (timedOutRequest != null)
                    {
                        // Abort the request
                        timedOutRequest.Abort();
                    }
                    allDone.Set();
                }

            }), webRequest, ConnectionTimeout, true);

            // <- marks the end of the async flow
            allDone.WaitOne();

            webRequest = null;
            return response;

        }

        /// <summary>
        /// Fills a ReportMotionEventRequest from the arguments and makes the blocking call,
        /// discarding its result.
        /// </summary>
        public void ReportMotionEvent(DateTime timestamp, TORBERIAEventReasonCode reasoncode, string messagetext, string serveraddr, string systemname, string cameraid, string cameraname, string recordingid, DateTime recordingstart, DateTime recordingstop)
        {
            //1. create Request
            ReportMotionEventRequest request = new ReportMotionEventRequest();
            request.timestamp = timestamp;
            request.reasoncode = reasoncode;
            request.messagetext = messagetext;
            request.serveraddr = serveraddr;
            request.systemname = systemname;
            request.cameraid = cameraid;
            request.cameraname = cameraname;
            request.recordingid = recordingid;
            request.recordingstart = recordingstart;
            request.recordingstop = recordingstop;
            //2. CallTheService
            ReportMotionEvent(request);

        }

        /// <summary>
        /// HttpClient version of ReportMotionEvent with the same handling as ReportEventAsync:
        /// failures are logged, timeouts are caught silently, and null is returned.
        /// </summary>
        public async System.Threading.Tasks.Task<ReportMotionEventResponse> ReportMotionEventAsync(ReportMotionEventRequest request)
        {
            ReportMotionEventResponse response = null;
            string reqUrlPath = "/Logger";
            string reqUrlQuery = "";

            XmlSerializer xmlSerializer = new XmlSerializer(typeof(ReportMotionEventRequest));
            XDocument doc = new XDocument(new XDeclaration("1.0", "utf-8", "yes"));

            XmlWriter xmlWriter = doc.CreateWriter();
            xmlSerializer.Serialize(xmlWriter, request);

            xmlWriter.Flush();
            xmlWriter.Close();
            string action = @"http://schema.selbevia.com/2008/Logger/MotionEventReport";
            string replyTo = @"http://www.w3.org/2005/08/addressing/anonymous";
            string to = @"http://www.w3.org/2005/08/addressing/anonymous";

            string reqBody = CreateRequestXMLString(action, replyTo, to, doc);

            Uri HostUri = new Uri($"{Uri.UriSchemeHttp}{Uri.SchemeDelimiter}{this.HostAddress}", UriKind.Absolute);
            Uri path = new Uri(($"{reqUrlPath}{reqUrlQuery}"), UriKind.Relative);
            UriBuilder uriBuilder = new UriBuilder(new Uri(HostUri, path));
            Utility.Debug.Log.TraceLog(uriBuilder.ToString());

            Utility.Debug.Log.TraceLog(reqBody);

            var handler = new HttpClientHandler();
            
            handler.Credentials = ReportCredentials;
            

            handler.ServerCertificateCustomValidationCallback = (requestMessage, certificate, chain, sslErrors) =>
            {
                return sslErrors == SslPolicyErrors.None;
            };
            
            var client = new HttpClient(handler);
            try
            {
                client.Timeout = new TimeSpan(0, 0, _ConnectionTimeout/1000);
                var contentBody = new StringContent(reqBody, Encoding.UTF8, "application/soap+xml");
                HttpResponseMessage webresponse = await client.PostAsync(uriBuilder.ToString(), contentBody);
                webresponse.EnsureSuccessStatusCode();//If we did not receive a success response, then throw an exception
                string result = await webresponse.Content.ReadAsStringAsync();

                Utility.Debug.Log.TraceLog("ReportMotionEventAsync Response: {0}", result);
            }
            catch (TaskCanceledException)
            {
                //timeout
            }
            catch (Exception ex)
            {
                Utility.Debug.Log.TraceLog(ex);
            }
            client.Dispose();
            return response;
        }

        /// <summary>
        /// Builds the motion request from the arguments and awaits the request-based overload.
        /// </summary>
        public async System.Threading.Tasks.Task<ReportMotionEventResponse> ReportMotionEventAsync(DateTime timestamp, TORBERIAEventReasonCode reasoncode, string messagetext, string serveraddr, string systemname, string cameraid, string cameraname, string recordingid, DateTime recordingstart, DateTime recordingstop)
        {
            //1. create Request
            ReportMotionEventRequest request = new ReportMotionEventRequest();
            request.timestamp = timestamp;
            request.reasoncode = reasoncode;
            request.messagetext = messagetext;
            request.serveraddr = serveraddr;
            request.systemname = systemname;
            request.cameraid = cameraid;
            request.cameraname = cameraname;
            request.recordingid = recordingid;
            request.recordingstart = recordingstart;
            request.recordingstop = recordingstop;
            //2. CallTheService
            return await ReportMotionEventAsync(request);
        }
        /// <summary>
        /// Wraps the serialized request, or TORBERIAManageProcess's reply, in a SOAP 1.2 envelope
        /// with WS-Addressing Action, ReplyTo and To/Address headers. A body without a root
        /// element gives an empty Body.
        /// </summary>
        internal static string CreateRequestXMLString(string action, string replyTo, string to, XDocument body)
        {
            XDocument doc = new XDocument(new XDeclaration("1.0", "utf-8", "yes"));
            // The declaration set here has no standalone attribute. On Save, XDocument writes the
            // encoding of the target writer, so the Utf8StringWriter type decides the encoding
            // named in the prolog.
            XDeclaration declaration = new XDeclaration("1.0", "utf-8", null);
            doc.Declaration = declaration;

            // The soap, wsa and torberia prefixes are declared on the root, so descendants in
            // those namespaces serialize with these short prefixes.
            XElement envelopeElement = new XElement(soap + "Envelope");
            envelopeElement.Add(new XAttribute(XNamespace.Xmlns + "soap", soap));
            envelopeElement.Add(new XAttribute(XNamespace.Xmlns + "wsa", wsa));
            envelopeElement.Add(new XAttribute(XNamespace.Xmlns + "torberia", torberia));

            XElement headerElement = new XElement(soap + "Header");
            headerElement.Add(new XAttribute(XNamespace.Xmlns + "wsa", wsa));
            // Action and ReplyTo carry their URIs as text, while To wraps its URI in an Address
            // child element.
            headerElement.Add(new XElement(wsa + "Action", action));
            headerElement.Add(new XElement(wsa + "ReplyTo", replyTo));
            XElement toElement = new XElement(wsa + "To");
            toElement.Add(new XElement(wsa+ "Address", to));
            headerElement.Add(toElement);

            envelopeElement.Add(headerElement);

            // body.Root already has a parent, so LINQ to XML adds a copy here and leaves the
            // source document unchanged.
            XElement envbody = new XElement(soap + "Body", body.Root);
            envelopeElement.Add(envbody);

            doc.Add(envelopeElement);


            string retVal = "";
            using (var stringWriter = new Utility.Utf8StringWriter())
            {

                // The whole document is written into the string writer, which is flushed before
                // its text is taken.
                doc.Save(stringWriter);
                stringWriter.Flush();
                retVal = stringWriter.ToString();
            }

            return retVal;
        }
    }
}
