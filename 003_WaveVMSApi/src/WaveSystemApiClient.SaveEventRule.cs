/*
 * Creates or updates an event rule by POSTing a hand-built JSON object to ec2/saveEventRule and
 * returns the server's EventRuleIdParam reply and Server header in an EventRulesResult.
 * saveEventRule and saveEventRuleAsync assemble the same body field by field from
 * SaveEventRuleRequest: blank text fields get defaults (a new GUID for id, the undefined enum
 * members for eventType, eventState and actionType), empty lists and blank optional strings are
 * left out, and booleans and aggregationPeriod are written unquoted. The blocking method sends it
 * through the two-stage request-stream and response pattern, each stage watched for
 * ConnectionTimeout, and blocks on a shared ManualResetEvent; the async method posts it with
 * HttpClient.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace WaveVMSApi
{
    public partial class WaveSystemApiClient
    {
        /// <summary>
        /// Configure the specified Event Rule or add new Event Rule
        /// </summary>
        /// <param name="reqData">Request parameters</param>
        /// <returns>Execution result with error status</returns>
        public EventRulesResult saveEventRule(SaveEventRuleRequest reqData)
        {
            // Shared by both stages' callbacks and watchdogs.
            EventRulesResult result = new EventRulesResult();

            string method = "POST";
            string uriPath = "ec2/saveEventRule";
            string queryParams = "";

            // Empty, so no query string is added.
            var dicQuery = new System.Collections.Generic.Dictionary<string, string>();
            if (dicQuery.Count() > 0)
            {
                queryParams += "?" + string.Join("&", dicQuery.Select(x => { return (x.Key + "=" + x.Value); }));
            }

            // the object  for request body
            string reqBody = string.Empty;

            // reqData must not be null: its fields are read here, outside any try block, so a null
            // argument throws to the caller instead of becoming an error result.
            reqBody = "";
            // This comma guard is false only here, while the body is still empty; every later
            // guard is true because id is always written first.
            if (reqBody.Length > 0) reqBody += ",";
            // A blank id is replaced by a new GUID in its hyphenated text form, so the rule is
            // saved under a new identifier; a given id is sent as is, quoted and escaped by
            // JsonConvert.ToString.
            reqBody += string.Format("\"id\": {0}", JsonConvert.ToString(string.IsNullOrWhiteSpace(reqData.id) ? Guid.NewGuid().ToString() : reqData.id));

            if (reqBody.Length > 0) reqBody += ",";
            // Written as a bare JSON true or false, not as a quoted string.
            reqBody += string.Format("\"system\": {0}", (reqData.system ? "true" : "false"));

            if (reqBody.Length > 0) reqBody += ",";
            // Enum ToString yields the member name, so a blank eventType is sent as
            // "undefinedEvent".
            reqBody += string.Format("\"eventType\": {0}", JsonConvert.ToString(string.IsNullOrWhiteSpace(reqData.eventType) ? enumEventType.undefinedEvent.ToString() : reqData.eventType));

            if (reqBody.Length > 0) reqBody += ",";
            // A blank eventState is sent as "undefined" in the same way.
            reqBody += string.Format("\"eventState\": {0}", JsonConvert.ToString(string.IsNullOrWhiteSpace(reqData.eventState) ? EnumEventState.undefined.ToString() : reqData.eventState));

            // A null or empty list omits the key entirely rather than sending an empty array.
            if (reqData.eventResourceIds != null && reqData.eventResourceIds.Count > 0)
            {
                if (reqBody.Length > 0) reqBody += ",";
                // The list is converted with Utility.ToJson and inserted as produced.
                reqBody += string.Format("\"eventResourceIds\": {0}", Utility.ToJson(reqData.eventResourceIds));
            }

            // A blank eventCondition leaves the key out; otherwise it goes through Utility.ToJson
            // rather than JsonConvert.ToString like the other text fields.
            if (!string.IsNullOrWhiteSpace(reqData.eventCondition))
            {
                if (reqBody.Length > 0) reqBody += ",";
                reqBody += string.Format("\"eventCondition\": {0}", Utility.ToJson(reqData.eventCondition));
            }

            if (reqBody.Length > 0) reqBody += ",";
            // disabled is always present as a bare boolean.
            reqBody = reqBody + "\"disabled\": " + (reqData.disabled ? "true" : "false");

            // A blank comment is omitted; a given one is quoted and escaped.
            if (!string.IsNullOrWhiteSpace(reqData.comment))
            {
                if (reqBody.Length > 0) reqBody += ",";
                reqBody += string.Format("\"comment\":  {0}", JsonConvert.ToString(reqData.comment));
            }

            if (reqBody.Length > 0) reqBody += ",";
            // aggregationPeriod is always present and inserted through ToString() without quotes,
            // so a value of 30 appears as "aggregationPeriod": 30.
            reqBody = reqBody + "\"aggregationPeriod\": " + reqData.aggregationPeriod.ToString();

            if (reqBody.Length > 0) reqBody += ",";
            // A blank actionType is sent as "undefinedAction".
            reqBody += string.Format("\"actionType\": {0}", JsonConvert.ToString(string.IsNullOrWhiteSpace(reqData.actionType) ? enumEventActionType.undefinedAction.ToString() : reqData.actionType));

            // As with eventResourceIds, an empty list leaves the key out.
            if (reqData.actionResourceIds != null && reqData.actionResourceIds.Count > 0)
            {
                if (reqBody.Length > 0) reqBody += ",";
                reqBody += string.Format("\"actionResourceIds\": {0}", Utility.ToJson(reqData.actionResourceIds));
            }

            // actionParams, when not blank, is inserted through Utility.ToJson.
            if (!string.IsNullOrWhiteSpace(reqData.actionParams))
            {
                if (reqBody.Length > 0) reqBody += ",";
                reqBody += string.Format("\"actionParams\": {0}", Utility.ToJson(reqData.actionParams));
            }

            // reqBody contains params to {}
            reqBody = "{" + reqBody + "}";

            // form URL
            Uri uriBase = new Uri(string.Format("{0}{1}{2}", UriScheme, Uri.SchemeDelimiter, HostAddress));
            // With only aggregationPeriod set to 30, the finished body reads {"id": "<new
            // guid>","system": false,"eventType": "undefinedEvent","eventState":
            // "undefined","disabled": false,"aggregationPeriod": 30,"actionType":
            // "undefinedAction"}.
            Uri uriAPI = new Uri(uriPath + queryParams, UriKind.Relative);

            Uri uri = new Uri(uriBase, uriAPI);

            // form request
            var request = (HttpWebRequest)WebRequest.Create(new UriBuilder(uri).ToString());
            request.Method = method;
            request.Credentials = CredentialCache.DefaultCredentials;

            // Certificate acceptance for this request is decided by
            // Utility.RemoteCertificateValidationCallback.
            request.ServerCertificateValidationCallback += Utility.RemoteCertificateValidationCallback;
            // These values do not limit the asynchronous Begin calls; the registered waits do.
            request.Timeout = ConnectionTimeout;
            request.ContinueTimeout = ConnectionTimeout;
            request.ReadWriteTimeout = ConnectionTimeout;
            request.ContentType = "application/json";
            request.KeepAlive = true;
            request.UserAgent = "Mozilla/5.0 (Windows NT 10.0; Win64; x64)";
            // Scheme and parameter are read once, before the stream stage starts.
            request.Headers.Add("Authorization", GetAuthScheme() + " " + GetAuthorizationParam());


            // Signalled by the response callback, a watchdog, or the stream stage when it fails.
            var allDone = new ManualResetEvent(false);


            ThreadPool.RegisterWaitForSingleObject(
                        request.BeginGetRequestStream((asyncResult1) =>
                        {
                            // The request returns through AsyncState and is reused for
                            // BeginGetResponse.
                            var r = (HttpWebRequest)asyncResult1.AsyncState;
                            try
                            {
                                // If the outer watchdog aborted first, this throws WebException
                                // with RequestCanceled, handled by the filtered catch.
                                using (var stream = r.EndGetRequestStream(asyncResult1))
                                {
                                    // Write request body to request stream
                                    byte[] bytes = System.Text.Encoding.UTF8.GetBytes(reqBody);
                                    // UTF-8 without a byte-order mark, so the first byte the
                                    // server reads is '{'.
                                    stream.Write(bytes, 0, bytes.Length);
                                    stream.Close();


                                    // Use another ThreadPool.RegisterWaitForSingleObject to wait for the response
                                    ThreadPool.RegisterWaitForSingleObject(
                                        r.BeginGetResponse(asyncResult2 =>
                                        {
                                            // The same request again, passed as r to
                                            // BeginGetResponse.
                                            var rr = (HttpWebRequest)asyncResult2.AsyncState;
                                            try
                                            {
                                                // HTTP error statuses and an abort surface as
                                                // WebException.
                                                using (HttpWebResponse resp = (HttpWebResponse)rr.EndGetResponse(asyncResult2))
                                                {

                                                    using (var repstream = resp.GetResponseStream())
                                                    {

                                                        // Taken before reading the body so it is kept if
                                                        // parsing fails.
                                                        result.Server = resp.Headers["Server"];
                                                        using (var reader = new System.IO.StreamReader(repstream))
                                                        {

                                                            string json = reader.ReadToEnd();

                                                            // The reply is parsed as EventRuleIdParam; a parse
                                                            // exception is reported as UndefinedError by the
                                                            // general catch.
                                                            result.Response = Utility.FromJson<EventRuleIdParam>(json);
                                                        }
                                                    }
                                                    resp.Close();
                                                }
                                            }
                                            catch (WebException ex)
                                            {
                                                System.Diagnostics.Trace.WriteLine(ex);
                                                // For an HTTP error reply, e.g. 400 for a body the
                                                // server rejects, the status code replaces the
                                                // WebExceptionStatus value.
                                                if (ex.Status == WebExceptionStatus.ProtocolError)
                                                {
                                                    result.Error = (int)ex.Status;
                                                    result.ErrorMessage = ex.Message;

                                                    if (ex.Response != null)
                                                    {
                                                        HttpWebResponse response = ex.Response as HttpWebResponse;
                                                        if (response != null)
                                                        {

                                                            result.Error = (int)response.StatusCode;
                                                        }
                                                        ex.Response.Close();
                                                    }
                                                }
                                                else if (ex.Status == WebExceptionStatus.RequestCanceled)
                                                {
                                                    // The request was cancelled by Abort after the timeout
                                                }
                                                else
                                                {
                                                    // Failures without an HTTP response keep the numeric
                                                    // WebExceptionStatus.
                                                    result.Error = (int)ex.Status;
                                                    result.ErrorMessage = ex.Message;
                                                }
                                            }
                                            catch (Exception ex)
                                            {
                                                System.Diagnostics.Trace.WriteLine(ex);

                                                result.Error = (int)WaveApiResultError.UndefinedError;
                                                result.ErrorMessage = ex.Message;
                                            }

                                            // Every path through the response callback ends here,
                                            // so success, error and abort all release the caller.
                                            allDone.Set();
                                        }, r).AsyncWaitHandle,
                                        (object state, bool timedOut) =>
                                        {
                                            {
                                                // Starts counting only after the body is written,
                                                // giving the response its own ConnectionTimeout.
                                                if (timedOut)
                                                {
                                                    HttpWebRequest my_req = state as HttpWebRequest;

                                                    // Written before Abort so the callback's
                                                    // RequestCanceled branch keeps them.
                                                    result.Error = (int)WaveApiResultError.Timeout;
                                                    result.ErrorMessage = WaveApiResultErrorDictionary.GetInstance()[WaveApiResultError.Timeout];

                                                    if (my_req != null)
                                                    {
                                                        my_req.Abort();
                                                    }
                                                    // Signals immediately instead of waiting for the
                                                    // aborted callback.
                                                    allDone.Set();
                                                }
                                                else
                                                {
                                                    // Do nothing!
                                                    // Operation successful and we do not need to repeat this call
                                                }
                                            }
                                        },
                                        r,
                                        ConnectionTimeout,
                                        true);
                                }
                            }
                            catch (WebException ex) when (ex.Status == WebExceptionStatus.RequestCanceled)
                            {
                                // The request was cancelled by Abort after the timeout
                                allDone.Set();
                            }
                            catch (Exception ex)
                            {
                                // In this stage any failure other than an abort stores the
                                // exception's HResult rather than UndefinedError and is not
                                // traced; the Set is needed because no response callback will run.
                                result.Error = ex.HResult;
                                result.ErrorMessage = ex.Message;

                                allDone.Set();
                            }
                        }, request).AsyncWaitHandle,
                        (object state, bool timedOut) =>
                        {
                            {
                                // timedOut is false as soon as the stream is granted, so this
                                // watchdog acts only when getting the stream exceeds
                                // ConnectionTimeout.
                                if (timedOut)
                                {
                                    HttpWebRequest my_req = state as HttpWebRequest;

                                    // Written before Abort so the stream callback's
                                    // RequestCanceled catch leaves them unchanged.
                                    result.Error = (int)WaveApiResultError.Timeout;
                                    result.ErrorMessage = WaveApiResultErrorDictionary.GetInstance()[WaveApiResultError.Timeout];

                                    if (my_req != null)
                                    {
                                        // Abort makes EndGetRequestStream throw with
                                        // RequestCanceled in the stream callback.
                                        my_req.Abort();
                                    }
                                    allDone.Set();
                                }
                                else
                                {
                                    // Do nothing!
                                    // Operation successful and we do not need to repeat this call
                                }
                            }
                        },
                        request,
                        ConnectionTimeout,
                        true);


            // Unbounded wait; each stage's watchdog signals or leads to a signal when that stage
            // stalls.
            allDone.WaitOne();
            request = null;

            return result;
        }

        /// <summary>
        /// Configure the specified Event Rule or add new Event Rule Asynchronously
        /// </summary>
        /// <param name="reqData">Request parameters</param>
        /// <returns>Execution result with error status</returns>
        public async Task<EventRulesResult> saveEventRuleAsync(SaveEventRuleRequest reqData)
        {
            EventRulesResult result = new EventRulesResult();

            string uriPath = "ec2/saveEventRule";
            string queryParams = "";

            var dicQuery = new System.Collections.Generic.Dictionary<string, string>();
            if (dicQuery.Count() > 0)
            {
                queryParams += "?" + string.Join("&", dicQuery.Select(x => { return (x.Key + "=" + x.Value); }));
            }

            // the object  for request body
            string strReqData = "";

            // A null reqData throws here, which in an async method faults the returned task with
            // NullReferenceException instead of producing an error result.
            strReqData = "";
            if (strReqData.Length > 0) strReqData += ",";
            // The same defaulting as the blocking method: a blank id gets a new GUID.
            strReqData += string.Format("\"id\": {0}", JsonConvert.ToString(string.IsNullOrWhiteSpace(reqData.id) ? Guid.NewGuid().ToString() : reqData.id));

            if (strReqData.Length > 0) strReqData += ",";
            strReqData += string.Format("\"system\": {0}", (reqData.system ? "true" : "false"));

            if (strReqData.Length > 0) strReqData += ",";
            strReqData += string.Format("\"eventType\": {0}", JsonConvert.ToString(string.IsNullOrWhiteSpace(reqData.eventType) ? enumEventType.undefinedEvent.ToString() : reqData.eventType));

            if (strReqData.Length > 0) strReqData += ",";
            strReqData += string.Format("\"eventState\": {0}", JsonConvert.ToString(string.IsNullOrWhiteSpace(reqData.eventState) ? EnumEventState.undefined.ToString() : reqData.eventState));

            if (reqData.eventResourceIds != null && reqData.eventResourceIds.Count > 0)
            {
                if (strReqData.Length > 0) strReqData += ",";
                strReqData += string.Format("\"eventResourceIds\": {0}", Utility.ToJson(reqData.eventResourceIds));
            }

            if (!string.IsNullOrWhiteSpace(reqData.eventCondition))
            {
                if (strReqData.Length > 0) strReqData += ",";
                strReqData += string.Format("\"eventCondition\": {0}", Utility.ToJson(reqData.eventCondition));
            }

            if (strReqData.Length > 0) strReqData += ",";
            strReqData = strReqData + "\"disabled\": " + (reqData.disabled ? "true" : "false");

            if (!string.IsNullOrWhiteSpace(reqData.comment))
            {
                if (strReqData.Length > 0) strReqData += ",";
                strReqData += string.Format("\"comment\":  {0}", JsonConvert.ToString(reqData.comment));
            }

            if (strReqData.Length > 0) strReqData += ",";
            strReqData = strReqData + "\"aggregationPeriod\": " + reqData.aggregationPeriod.ToString();

            if (strReqData.Length > 0) strReqData += ",";
            strReqData += string.Format("\"actionType\": {0}", JsonConvert.ToString(string.IsNullOrWhiteSpace(reqData.actionType) ? enumEventActionType.undefinedAction.ToString() : reqData.actionType));

            if (reqData.actionResourceIds != null && reqData.actionResourceIds.Count > 0)
            {
                if (strReqData.Length > 0) strReqData += ",";
                strReqData += string.Format("\"actionResourceIds\": {0}", Utility.ToJson(reqData.actionResourceIds));
            }

            if (!string.IsNullOrWhiteSpace(reqData.actionParams))
            {
                if (strReqData.Length > 0) strReqData += ",";
                strReqData += string.Format("\"actionParams\": {0}", Utility.ToJson(reqData.actionParams));
            }

            // reqBody contains params to {}
            strReqData = "{" + strReqData + "}";

            // form URL
            Uri uriBase = new Uri(string.Format("{0}{1}{2}", UriScheme, Uri.SchemeDelimiter, HostAddress), UriKind.Absolute);
            Uri uriAPI = new Uri(uriPath + queryParams, UriKind.Relative);

            Uri uri = new Uri(uriBase, uriAPI);
            UriBuilder uriBuilder = new UriBuilder(uri);

            HttpClientHandler httpClientHandler = new HttpClientHandler();
            httpClientHandler.UseDefaultCredentials = true;
            // Certificate acceptance is delegated to Utility.ServerCertificateCustomValidation for
            // this handler.
            httpClientHandler.ServerCertificateCustomValidationCallback = Utility.ServerCertificateCustomValidation;

            // form request
            var client = new HttpClient(httpClientHandler);
            try
            {
                client.DefaultRequestHeaders.Add(RequestConstants.UserAgent, RequestConstants.UserAgentValue);
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(GetAuthScheme(), GetAuthorizationParam());
                // ConnectionTimeout in milliseconds.
                client.Timeout = TimeSpan.FromMilliseconds(ConnectionTimeout);


                // StringContent with UTF-8 sends "application/json; charset=utf-8".
                var content = new StringContent(strReqData, Encoding.UTF8, "application/json");
                // EnsureSuccessStatusCode turns a non-2xx reply into HttpRequestException with the
                // status number in its message.
                HttpResponseMessage response = (await client.PostAsync(uriBuilder.ToString(), content)).EnsureSuccessStatusCode();

                var server = response.Headers.Server;
                if (server != null)
                {
                    // ToString() rebuilds the Server header text.
                    result.Server = server.ToString();
                }

                // Awaited, so a read failure keeps its own exception type instead of being wrapped
                // in AggregateException.
                var json = await response.Content.ReadAsStringAsync();

                // A parse exception falls to the general catch below.
                result.Response = Utility.FromJson<EventRuleIdParam>(json);
            }
            catch (HttpRequestException ex)
            {
                Trace.WriteLine(ex);
                // Starting value; the inner exception and the scan below may replace it.
                result.Error = ex.HResult;
                result.ErrorMessage = ex.Message;

                if (ex.InnerException != null)
                {
                    result.ErrorMessage = result.ErrorMessage + Environment.NewLine + ex.InnerException.Message;

                    // Only this exact inner HResult becomes the Timeout code.
                    if (ex.InnerException.HResult == -2146233029)
                    {
                        result.Error = (int)WaveApiResultError.Timeout;
                    }
                    // all other result.Error stay what they were - exception's code
                }

                // The first enum value between 200 and 505 whose digits appear in the message
                // becomes Error, which can override a Timeout set above.
                foreach (var err in Enum.GetValues(typeof(WaveApiResultError)).Cast<WaveApiResultError>().Where(x => ((int)x >= 200 && ((int)x <= 505))).ToList())
                {
                    string strErrCode = ((int)err).ToString();

                    if (result.ErrorMessage.Contains(strErrCode))
                    {
                        result.Error = (int)err;
                        break;
                    }
                }
            }
            catch (TaskCanceledException ex)
            {
                // An elapsed HttpClient.Timeout arrives as TaskCanceledException and is reported
                // as Timeout.
                Trace.WriteLine(ex);
                result.Error = (int)WaveApiResultError.Timeout;
                result.ErrorMessage = WaveApiResultErrorDictionary.GetInstance()[WaveApiResultError.Timeout];
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex);
                // Other failures keep the exception's HResult, like the blocking method's
                // stream-stage catch, rather than UndefinedError.
                result.Error = ex.HResult;
                result.ErrorMessage = ex.Message;
            }

            // Runs after every catch, since none rethrows; the handler is disposed with the
            // client.
            client.Dispose();
            return result;
        }
    }
}
