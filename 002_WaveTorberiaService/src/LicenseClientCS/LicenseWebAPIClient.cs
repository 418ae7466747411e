/*
 * Wraps a license server's HTTP API. Each call builds a URL from UriScheme, the slash-terminated
 * Host and a fixed relative path, then sends a GET or a JSON POST. The JSON reply becomes a result
 * object whose Error and ErrorMessage carry any failure instead of throwing. Host is assigned only
 * in Create, which also fills the MAC and device-id byte lists that only the nonce calls read.
 * Synchronous methods use HttpWebRequest's Begin/End calls and block on a ManualResetEvent set by
 * either the completion callback or a thread-pool timeout watcher; the Async versions build a
 * fresh HttpClient per call. Every instance reads the one static ConnectionTimeout.
 */
using LicenseClientCS.Local;
using LicenseWebAPI.Controllers.Models;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Threading.Tasks;


namespace LicenseClientCS
{
    /// <summary>
    /// 인증 서버와 통신을 위한 Web API Client 클래스
    /// </summary>
    class LicenseWebAPIClient
    {
        /// <summary>
        /// 서버 Host 주소 정보
        /// </summary>
        string Host { get; set; }
        /// <summary>
        /// 서버 접속 계정
        /// </summary>
        string Username { get; set; }
        /// <summary>
        /// 서버 접속 암호
        /// </summary>
        string Password { get; set; }
        /// <summary>
        /// 장비/컴퓨터의 MAC Address 바이트 배열 정보
        /// </summary>
        List<byte> byteMachineCodes { get; set; }
        /// <summary>
        /// 장치에 부여하여 회수한 고유번호 바이트 배열 정보
        /// </summary>
        List<byte> byteDeviceIds { get; set; }
        /// <summary>
        /// 서버 통신 대기시간
        /// </summary>
        static int _ConnectionTimeout = 3000;
        /// <summary>
        /// 서버 통신 대기시간
        /// </summary>
        public static int ConnectionTimeout
        {
            // The backing field is static, so a value set through any client changes the wait for
            // all later calls on every instance. The value is in milliseconds, 3000 by default.
            // The synchronous methods put it into the HttpWebRequest timeouts and double it for
            // their watchdog; the Async methods divide it by 1000 to get whole seconds for
            // HttpClient.
            get
            {
                return _ConnectionTimeout;
            }
            set
            {
                _ConnectionTimeout = value;
            }
        }
        string _UriScheme = Uri.UriSchemeHttps;
        public string UriScheme
        {
            get
            {
                return _UriScheme;
            }
            set
            {
                _UriScheme = value;
            }
        }
        public string AuthType { get; set; }
        /// <summary>
        /// Returns AuthType as it stands, with no default, so it is null until a caller assigns
        /// AuthType.
        /// </summary>
        public string GetAuthScheme()
        {
            return AuthType;
        }
        /// <summary>
        /// Only the exact, case-sensitive AuthType "Basic" yields a value. Username and Password
        /// are joined with a colon, turned into ASCII bytes (non-ASCII characters become '?') and
        /// then into Base64. Any other AuthType, including null, returns the empty string.
        /// </summary>
        public string GetAuthorizationParam()
        {
            string value = "";
            if (AuthType == "Basic")
            {
                value = Convert.ToBase64String(Encoding.ASCII.GetBytes(Username + ":" + Password));
            }
            return value;
        }

        /// <summary>
        /// 생성자
        /// </summary>
        public LicenseWebAPIClient()
        {
            // Both lists are created here so the Set methods can Clear them and the nonce calls
            // can enumerate them even when no bytes were ever supplied. An empty list yields an
            // empty query value rather than a null reference.
            this.byteMachineCodes = new List<byte>();
            this.byteDeviceIds = new List<byte>();
        }
        /// <summary>
        /// 상세 정보 구성 후 인증처리를 위한 클래스 개체 생성 후 반환
        /// </summary>
        /// <param name="host">서버 주소 URL 정보</param>
        /// <param name="username">서버 접속 계정</param>
        /// <param name="password">서버 접속 암호</param>
        /// <param name="btMacs">장비/컴퓨터의 MAC Address 바이트 배열 정보</param>
        /// <param name="btDeviceIds">장치에 부여하여 회수한 고유번호 바이트 배열 정보</param>
        /// <returns>LicenseWebAPIClient 개체</returns>
        public static LicenseWebAPIClient Create(string host, string username, string password, IEnumerable<byte> btMacs, IEnumerable<byte> btDeviceIds, string uriScheme = "https")
        {
            // Relative paths such as "api/check" are later resolved against this host, and Uri
            // resolution replaces the last path segment unless the base ends in '/'. A host of
            // "srv/lic" would resolve to "srv/api/check", while "srv/lic/" gives
            // "srv/lic/api/check". A null host throws at EndsWith.
            if (!host.EndsWith("/"))
            {
                host += "/";
            }
            // Host is assigned only here. An instance made with the bare constructor therefore has
            // a null Host, and its URLs would hold nothing after the scheme and delimiter.
            LicenseWebAPIClient client = new LicenseWebAPIClient() { Host = host, UriScheme = uriScheme, Password = password, Username = username };
            // Both setters copy the byte values into the instance's own lists, so later changes to
            // the caller's sequences do not reach the query string.
            client.SetMachineCodeByteArray(btMacs);
            client.SetDeviceIdByteArray(btDeviceIds);

            return client;
        }
        /// <summary>
        /// 장비/컴퓨터의 MAC Address 바이트 배열 정보 설정
        /// </summary>
        /// <param name="btArray">장비/컴퓨터의 MAC Address 바이트 배열 정보</param>
        public void SetMachineCodeByteArray(IEnumerable<byte> btArray)
        {
            // Clearing first means each call replaces the stored bytes and never appends to them.
            // Passing null or an empty sequence therefore leaves no machine code at all.
            byteMachineCodes.Clear();

            if (btArray != null && btArray.Count() > 0)
            {
                // At most the first six bytes are kept: an eight-byte input keeps indexes 0 to 5,
                // and a four-byte input keeps all four. Count() and ElementAt walk the sequence
                // again on every step, so a lazily produced sequence is enumerated several times.
                for (int index = 0; index < 6 && index < btArray.Count(); index++)
                {
                    byteMachineCodes.Add(btArray.ElementAt(index));
                }
            }
        }
        /// <summary>
        /// 장치에 부여하여 회수한 고유번호 바이트 배열 정보 설정
        /// </summary>
        /// <param name="btArray">장치에 부여하여 회수한 고유번호 바이트 배열 정보</param>
        public void SetDeviceIdByteArray(IEnumerable<byte> btArray)
        {
            // Unlike the machine code, the device id has no length cap. Every byte of a non-empty
            // input is copied, and null or empty leaves the list cleared.
            byteDeviceIds.Clear();

            if (btArray != null && btArray.Count() > 0)
            {
                byteDeviceIds.AddRange(btArray);
            }
        }
        /// <summary>
        /// 장비/컴퓨터 인증처리를 위한 넌스 코드 획득
        /// </summary>
        /// <returns>장비/컴퓨터 인증처리를 위한 넌스 코드</returns>
        public GetNonceResult getNonce()
        {
            // The callbacks below capture this variable. They either replace it with the
            // deserialized reply or fill its Error and ErrorMessage, and the method returns
            // whatever it holds once allDone is signaled.
            GetNonceResult srNonceResult = new GetNonceResult();
            #region WebAPI option
            // Only a GET is needed, so there is a single response stage and no request stream to
            // write.
            string method = WebRequestMethods.Http.Get; //  HTTP Get 
            string url = "api/getnonce";
            #endregion

            #region WebAPI query string
            string _query = "";
            Dictionary<string, string> queries = new Dictionary<string, string>();

            // Each byte becomes two upper-case hex digits with no separator, so MAC bytes 00 1A 2B
            // 3C 4D 5E give "mac=001A2B3C4D5E". Both keys are always added, so even with empty
            // lists the query reads "?mac=&deviceId=".
            queries.Add("mac", string.Join("", byteMachineCodes.Select(x => { return x.ToString("X2"); })));
            queries.Add("deviceId", string.Join("", byteDeviceIds.Select(x => { return x.ToString("X2"); })));

            if (queries.Count() > 0)
            {
                // Pairs are written as key=value, joined with '&' and placed after '?'. Keys and
                // values go into the URL as they are, with no escaping; here they are hex digits
                // only.
                _query = _query + "?" + string.Join("&", queries.Select(x => { return x.Key + "=" + x.Value; }));
            }
            #endregion

            // The absolute base is scheme + "://" + Host. Because Host ends in '/', combining it
            // with the relative path appends "api/getnonce?..." beneath the host's own path
            // instead of replacing its last segment.
            Uri uriUrl = new Uri(string.Format("{0}{1}{2}", UriScheme, Uri.SchemeDelimiter, Host));
            Uri uriTemp = new Uri(url + _query, UriKind.Relative);
            // Round-trips the resolved Uri through UriBuilder into the string that
            // WebRequest.Create takes.
            string result = new UriBuilder(new Uri(uriUrl, uriTemp)).ToString();

            HttpWebRequest request = WebRequest.Create(result) as HttpWebRequest;
            request.Method = method;
            // Supplies the credentials of the current security context in case the server
            // challenges for integrated authentication.
            request.Credentials = CredentialCache.DefaultCredentials;
            // The server certificate is accepted only when the platform reported no SSL policy
            // errors. A name mismatch or an untrusted chain fails the request with a WebException,
            // which the non-protocol branch below records as its numeric status.
            request.ServerCertificateValidationCallback += (requestMessage, certificate, chain, sslErrors) => sslErrors == SslPolicyErrors.None;
            // Timeout is ignored by the Begin/End calls used below, so the real bound on waiting
            // for a reply is the watcher registered with twice this value. ReadWriteTimeout still
            // limits individual stream reads.
            request.Timeout = _ConnectionTimeout;
            request.ContinueTimeout = _ConnectionTimeout;  // the time in milliseconds before a value of 100 continue is returned to the client after a post 
            request.ReadWriteTimeout = _ConnectionTimeout; // Time in milli secs to complete entire request/response

            #region GetResponse Async with Timeout
            // Starts unsignaled. The calling thread blocks on it further down until either the
            // completion callback or the timeout watcher sets it, whichever comes first.
            ManualResetEvent allDone = new ManualResetEvent(false);

            // BeginGetResponse starts the request, and its AsyncWaitHandle signals on completion.
            // RegisterWaitForSingleObject watches that handle from a pool thread for
            // ConnectionTimeout * 2 ms (6000 with the default 3000). With executeOnlyOnce true,
            // its callback runs once: on completion with timedOut false, which does nothing, or on
            // expiry.
            ThreadPool.RegisterWaitForSingleObject(request.BeginGetResponse((asyncResult) =>
            {
                // The request arrives as the async state rather than through the closure, so
                // EndGetResponse is called on exactly the request that was begun.
                HttpWebRequest myHttpWebRequest = (HttpWebRequest)asyncResult.AsyncState;

                try
                {
                    // EndGetResponse throws WebException both for HTTP error statuses and for
                    // transport failures; the catches below turn each into an Error code.
                    HttpWebResponse response = (HttpWebResponse)myHttpWebRequest.EndGetResponse(asyncResult);

                    using (Stream stream = response.GetResponseStream())
                    {
                        using (StreamReader sr = new StreamReader(stream))
                        {
                            string body = sr.ReadToEnd();
                            // On success the whole result object is replaced by the deserialized
                            // body, so Error and ErrorMessage then come only from the server's
                            // JSON.
                            srNonceResult = JsonExtension.FromJson<GetNonceResult>(body);
                        }
                    }

                    response.Close();
                }
                catch (WebException ex)
                {
                    Trace.WriteLine(ex);
                    // A ProtocolError means the server did answer. Error first takes the numeric
                    // WebExceptionStatus, then the HTTP status code overwrites it when a response
                    // is attached. A 404 reply leaves Error = 404 with the exception's message.
                    if (ex.Status == WebExceptionStatus.ProtocolError)
                    {
                        srNonceResult.Error = (int)ex.Status;
                        srNonceResult.ErrorMessage = ex.Message;
                        if (ex.Response != null)
                        {
                            //other http status codes 
                            HttpWebResponse resp = ex.Response as HttpWebResponse;

                            srNonceResult.Error = (int)resp.StatusCode;
                        }
                    }
                    else
                    {
                        // Failures such as name resolution, connect failure, trust failure or
                        // cancellation store the numeric WebExceptionStatus itself. In this method
                        // that includes RequestCanceled, which the other synchronous methods leave
                        // out.
                        srNonceResult.Error = (int)ex.Status;
                        srNonceResult.ErrorMessage = ex.Message;
                    }
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex);
                    // Any other exception raised while reading or deserializing the body is
                    // reported as UnknownServerError together with the exception message.
                    srNonceResult.Error = (int)EmumLicenseError.UnknownServerError;
                    srNonceResult.ErrorMessage = ex.Message;
                }

                // Every path through the try and catches reaches this line, so a completed request
                // always releases the blocked caller.
                allDone.Set();
            }, request).AsyncWaitHandle, (state, timedOut) =>
            {
                // Runs only when the completion handle stayed unsignaled for twice the timeout.
                // Aborting makes the pending EndGetResponse fail, and the Timeout code with its
                // description from LicenseErrorHelper is stored before the caller is released.
                if (timedOut)
                {
                    HttpWebRequest request2 = state as HttpWebRequest;
                    if (request2 != null)
                    {
                        request2.Abort();
                    }
                    srNonceResult.Error = (int)EmumLicenseError.Timeout;
                    srNonceResult.ErrorMessage = LicenseErrorHelper.GetInstance()[EmumLicenseError.Timeout].Description;
                    allDone.Set();
                }
            }, request, ConnectionTimeout * 2, true);

            // This wait has no limit of its own. It returns only because one of the two callbacks
            // above sets the event.
            allDone.WaitOne();
            #endregion
            // Ends any request still open after the wait, for example one released by the watcher
            // whose completion callback has not finished.
            request.Abort();
            request = null;
            return srNonceResult;
        }
        /// <summary>
        /// Sends the same mac and deviceId query as getNonce, but through HttpClient and awaited.
        /// Failures are turned into Error codes by the catches rather than thrown to the caller.
        /// </summary>
        public async Task<GetNonceResult> getNonceAsync()
        {
            string url = "api/getnonce";
            string _query = "";


            GetNonceResult srNonceResult = new GetNonceResult();
            #region WebAPI query string
            Dictionary<string, string> queries = new Dictionary<string, string>();

            queries.Add("mac", string.Join("", byteMachineCodes.Select(x => { return x.ToString("X2"); })));
            queries.Add("deviceId", string.Join("", byteDeviceIds.Select(x => { return x.ToString("X2"); })));

            if (queries.Count() > 0)
            {
                _query = _query + "?" + string.Join("&", queries.Select(x => { return x.Key + "=" + x.Value; }));
            }
            #endregion
            // UriKind.Absolute makes a malformed scheme or Host throw here, before the try block.
            // Because the method is async, that error reaches the caller as a faulted task, not as
            // an Error code.
            Uri uriUrl = new Uri(string.Format("{0}{1}{2}", UriScheme, Uri.SchemeDelimiter, Host), UriKind.Absolute);
            Uri uriTemp = new Uri(url + _query, UriKind.Relative);
            UriBuilder urlBuilder = new UriBuilder(new Uri(uriUrl, uriTemp));
            // A new handler and client are built for each call and disposed at the end.
            // UseDefaultCredentials and the certificate check match the HttpWebRequest settings of
            // getNonce.
            HttpClientHandler handler = new HttpClientHandler
            {
                UseDefaultCredentials = true,
                ServerCertificateCustomValidationCallback = (requestMessage, certificate, chain, sslErrors) => sslErrors == SslPolicyErrors.None
            };
            HttpClient client = new HttpClient(handler);
            try
            {
                // HttpClient is given whole seconds. Integer division turns 3000 ms into 3 s and
                // 3500 ms into 3 s as well, and any value under 1000 becomes zero.
                client.Timeout = new TimeSpan(0, 0, ConnectionTimeout / 1000);
                // GetStringAsync throws HttpRequestException for a non-success status. That
                // exception's message contains the numeric status, which the catch below extracts.
                string response = await client.GetStringAsync(urlBuilder.ToString());
                srNonceResult = JsonExtension.FromJson<GetNonceResult>(response);

            }
            catch (HttpRequestException ex)
            {
                srNonceResult.Error = ex.HResult;
                srNonceResult.ErrorMessage = ex.Message;
                if (ex.InnerException != null)
                {
                    // The inner exception's message is appended on a new line so the digit search
                    // below also sees transport details.
                    srNonceResult.ErrorMessage = srNonceResult.ErrorMessage + Environment.NewLine + ex.InnerException.Message;
                }
                // Recovers a status from the message text. Enum members valued 200 to 505 are
                // scanned in ascending value order, and the first whose decimal digits appear
                // anywhere in the message becomes Error. A message containing 404 maps to a member
                // valued 404, if one exists and no lower-valued member's digits also appear. With
                // no match, Error keeps the HResult.
                List<EmumLicenseError> srLicenseErrorDic = Enum.GetValues(typeof(EmumLicenseError)).Cast<EmumLicenseError>().Where(x => (int)x >= 200 && (int)x <= 505).ToList();
                foreach (EmumLicenseError ai in srLicenseErrorDic)
                {
                    if (srNonceResult.ErrorMessage.Contains(((int)ai).ToString()))
                    {
                        srNonceResult.Error = (int)ai;
                        break;
                    }
                }
            }
            catch (TaskCanceledException ex)
            {
                // HttpClient reports its own timeout as TaskCanceledException, which maps to the
                // Timeout code. This catch comes before the general one so a timeout is not
                // reported as UnknownServerError.
                srNonceResult.Error = (int)EmumLicenseError.Timeout;
                srNonceResult.ErrorMessage = LicenseErrorHelper.GetInstance()[EmumLicenseError.Timeout].Description;
            }
            catch (Exception ex)
            {
                srNonceResult.Error = (int)EmumLicenseError.UnknownServerError;
                srNonceResult.ErrorMessage = ex.Message;
            }
            // Disposing the client also disposes the handler it was given.
            client.Dispose();

            return srNonceResult;
        }
        /// <summary>
        /// 라이센스 검사 및 사용자 라이센스 정보 획득
        /// </summary>
        /// <returns>라이센스 검사 결과 및 사용자 라이센스 정보 </returns>
        public LicenseCheckInfoResult getLicenseCheck(string productCode)
        {
            // The callbacks either replace this result with the deserialized
            // LicenseCheckInfoResult or fill its Error fields.
            LicenseCheckInfoResult licCheckResult = new LicenseCheckInfoResult();
            #region WebAPI option
            string method = WebRequestMethods.Http.Get; //  HTTP Get 
            string url = "api/check";
            #endregion

            #region WebAPI query string
            string _query = "";
            Dictionary<string, string> queries = new Dictionary<string, string>();

            // This request sends no MAC, no device id and no ClientId/ClientSecret headers. Its
            // only query value is the product code, under the lower-case key "productcode". A
            // null, empty or whitespace code sends none.
            if (!string.IsNullOrWhiteSpace(productCode))
            {
                queries.Add("productcode", productCode);
            }

            // With no product code the dictionary stays empty, and the URL has no '?' at all.
            if (queries.Count() > 0)
            {
                _query = _query + "?" + string.Join("&", queries.Select(x => { return x.Key + "=" + x.Value; }));
            }
            #endregion

            Uri uriUrl = new Uri(string.Format("{0}{1}{2}", UriScheme, Uri.SchemeDelimiter, Host));
            Uri uriTemp = new Uri(url + _query, UriKind.Relative);
            string result = new UriBuilder(new Uri(uriUrl, uriTemp)).ToString();

            HttpWebRequest request = WebRequest.Create(result) as HttpWebRequest;
            request.Method = method;
            request.Credentials = CredentialCache.DefaultCredentials;
            request.ServerCertificateValidationCallback += (requestMessage, certificate, chain, sslErrors) => sslErrors == SslPolicyErrors.None;
            request.Timeout = _ConnectionTimeout;
            request.ContinueTimeout = _ConnectionTimeout;  // the time in milliseconds before a value of 100 continue is returned to the client after a post 
            request.ReadWriteTimeout = _ConnectionTimeout; // Time in milli secs to complete entire request/response

            #region GetResponse Async with Timeout
            ManualResetEvent allDone = new ManualResetEvent(false);

            // Uses the same one-watcher arrangement as getNonce: completion or expiry after 2 ×
            // ConnectionTimeout sets allDone.
            ThreadPool.RegisterWaitForSingleObject(request.BeginGetResponse((asyncResult) =>
            {
                HttpWebRequest myHttpWebRequest = (HttpWebRequest)asyncResult.AsyncState;

                try
                {
                    HttpWebResponse response = (HttpWebResponse)myHttpWebRequest.EndGetResponse(asyncResult);

                    using (Stream stream = response.GetResponseStream())
                    {
                        using (StreamReader sr = new StreamReader(stream))
                        {
                            string body = sr.ReadToEnd();
                            // On success the object is replaced by the server's JSON, including
                            // whatever Error value the server wrote.
                            licCheckResult = JsonExtension.FromJson<LicenseCheckInfoResult>(body);
                        }
                    }

                    response.Close();
                }
                catch (WebException ex)
                {
                    if (ex.Status == WebExceptionStatus.ProtocolError)
                    {
                        licCheckResult.Error = (int)ex.Status;
                        licCheckResult.ErrorMessage = ex.Message;
                        if (ex.Response != null)
                        {
                            //other http status codes 
                            HttpWebResponse resp = ex.Response as HttpWebResponse;

                            // An HTTP error reply such as 401 leaves Error equal to the status
                            // code and ErrorMessage equal to the exception text.
                            licCheckResult.Error = (int)resp.StatusCode;
                        }
                    }
                    else if (ex.Status != WebExceptionStatus.RequestCanceled)
                    {
                        licCheckResult.Error = (int)ex.Status;
                        licCheckResult.ErrorMessage = ex.Message;
                    }
                }
                catch (Exception ex)
                {
                    // Unexpected failures, for instance while reading the body, are reported as
                    // UnknownServerError.
                    licCheckResult.Error = (int)EmumLicenseError.UnknownServerError;
                    licCheckResult.ErrorMessage = ex.Message;
                }

                allDone.Set();
            }, request).AsyncWaitHandle, (state, timedOut) =>
            {
                // Only an expired watch aborts the request and writes the Timeout code. A normal
                // completion calls this with timedOut false and changes nothing.
                if (timedOut)
                {
                    HttpWebRequest request2 = state as HttpWebRequest;
                    if (request2 != null)
                    {
                        request2.Abort();
                    }
                    licCheckResult.Error = (int)EmumLicenseError.Timeout;
                    licCheckResult.ErrorMessage = LicenseErrorHelper.GetInstance()[EmumLicenseError.Timeout].Description;
                    allDone.Set();
                }
            }, request, ConnectionTimeout * 2, true);

            // The caller stays blocked here until one of the callbacks above sets the event.
            allDone.WaitOne();
            #endregion
            request.Abort();
            request = null;
            return licCheckResult;
        }

        /// <summary>
        /// 실시간 라이센스 정보 획득
        /// </summary>
        /// <param name="productCode">제품코드</param>
        /// <returns>실시간 라이센스 정보</returns>
        public LicenseEntireResourceResult getLicenseEntireResponse(string productCode = "")
        {
            // productCode defaults to empty, and an empty code sends the request with no query
            // string.
            LicenseEntireResourceResult licEntireResult = new LicenseEntireResourceResult();


            string method = WebRequestMethods.Http.Get; //  HTTP Get 
            string url = "api/LicenseEntireResource";
            #region WebAPI query string
            string _query = "";
            Dictionary<string, string> queries = new Dictionary<string, string>();

            if (!string.IsNullOrWhiteSpace(productCode))
            {
                // The key here is "productCode" in camel case, while getLicenseCheck sends
                // "productcode".
                queries.Add("productCode", productCode);
            }

            if (queries.Count() > 0)
            {
                _query = _query + "?" + string.Join("&", queries.Select(x => { return x.Key + "=" + x.Value; }));
            }
            #endregion

            Uri uriUrl = new Uri(string.Format("{0}{1}{2}", UriScheme, Uri.SchemeDelimiter, Host));
            Uri uriTemp = new Uri(url + _query, UriKind.Relative);
            string result = new UriBuilder(new Uri(uriUrl, uriTemp)).ToString();


            HttpWebRequest request = WebRequest.Create(result) as HttpWebRequest;
            request.Method = method;
            request.Credentials = CredentialCache.DefaultCredentials;
            request.ServerCertificateValidationCallback += (requestMessage, certificate, chain, sslErrors) => sslErrors == SslPolicyErrors.None;
            request.Timeout = _ConnectionTimeout;
            request.ContinueTimeout = _ConnectionTimeout;  // the time in milliseconds before a value of 100 continue is returned to the client after a post 
            request.ReadWriteTimeout = _ConnectionTimeout; // Time in milli secs to complete entire request/response

            // Username and Password are sent as plain ClientId and ClientSecret headers, without
            // Base64 or any other encoding.
            request.Headers.Add("ClientId", Username);
            request.Headers.Add("ClientSecret", Password);

            #region GetResponse Async with Timeout
            ManualResetEvent allDone = new ManualResetEvent(false);

            // Same one-watcher response wait as getNonce, guarded by 2 × ConnectionTimeout.
            ThreadPool.RegisterWaitForSingleObject(request.BeginGetResponse((asyncResult) =>
            {
                HttpWebRequest myHttpWebRequest = (HttpWebRequest)asyncResult.AsyncState;

                try
                {
                    HttpWebResponse response = (HttpWebResponse)myHttpWebRequest.EndGetResponse(asyncResult);

                    using (Stream stream = response.GetResponseStream())
                    {
                        using (StreamReader sr = new StreamReader(stream))
                        {
                            string body = sr.ReadToEnd();
                            // On success only the Resource property is filled from the body, and
                            // the wrapper object itself is kept. Error and ErrorMessage therefore
                            // stay at their initial values unless a catch sets them.
                            licEntireResult.Resource = JsonExtension.FromJson<LicenseEntireResource>(body);
                        }
                    }

                    response.Close();
                }
                catch (WebException ex)
                {
                    if (ex.Status == WebExceptionStatus.ProtocolError)
                    {
                        licEntireResult.Error = (int)ex.Status;
                        licEntireResult.ErrorMessage = ex.Message;
                        if (ex.Response != null)
                        {
                            //other http status codes 
                            HttpWebResponse resp = ex.Response as HttpWebResponse;

                            licEntireResult.Error = (int)resp.StatusCode;
                        }
                    }
                    else if (ex.Status != WebExceptionStatus.RequestCanceled)
                    {
                        licEntireResult.Error = (int)ex.Status;
                        licEntireResult.ErrorMessage = ex.Message;
                    }
                }
                catch (Exception ex)
                {
                    licEntireResult.Error = (int)EmumLicenseError.UnknownServerError;
                    licEntireResult.ErrorMessage = ex.Message;
                }

                allDone.Set();
            }, request).AsyncWaitHandle, (state, timedOut) =>
            {
                if (timedOut)
                {
                    HttpWebRequest request2 = state as HttpWebRequest;
                    if (request2 != null)
                    {
                        request2.Abort();
                    }
                    licEntireResult.Error = (int)EmumLicenseError.Timeout;
                    // Stores the same Timeout code and description as the other methods, so
                    // callers can test one value for every timeout.
                    licEntireResult.ErrorMessage = LicenseErrorHelper.GetInstance()[EmumLicenseError.Timeout].Description;
                    allDone.Set();
                }
            }, request, ConnectionTimeout * 2, true);

            allDone.WaitOne();
            #endregion
            request.Abort();
            request = null;
            return licEntireResult;

        }

        /// <summary>
        /// 등록 가능 라이센스 상품 정보 획득
        /// </summary>
        /// <param name="productCode">제품코드</param>
        /// <returns>등록 가능 라이센스 상품 정보</returns>
        public LicenseProductResult GetLicenseProducts(string productCode)
        {
            // Starts with an empty result that the callbacks replace or fill with Error fields.
            LicenseProductResult infoResult = new LicenseProductResult();
            string method = WebRequestMethods.Http.Get; //  HTTP Get 
            string url = "api/LicenseProducts";

            string _query = "";
            // The query is built directly rather than through a dictionary: a non-blank
            // productCode yields "?productCode=" followed by the code as it stands, and a blank
            // one yields no query.
            if (!string.IsNullOrWhiteSpace(productCode))
            {
                _query = "?productCode=" + productCode;
            }

            Uri uriUrl = new Uri(string.Format("{0}{1}{2}", UriScheme, Uri.SchemeDelimiter, Host));
            Uri uriTemp = new Uri(url + _query, UriKind.Relative);
            string result = new UriBuilder(new Uri(uriUrl, uriTemp)).ToString();

            HttpWebRequest request = WebRequest.Create(result) as HttpWebRequest;
            request.Method = method;
            request.Credentials = CredentialCache.DefaultCredentials;
            request.ServerCertificateValidationCallback += (requestMessage, certificate, chain, sslErrors) => sslErrors == SslPolicyErrors.None;
            request.Timeout = _ConnectionTimeout;
            request.ContinueTimeout = _ConnectionTimeout;  // the time in milliseconds before a value of 100 continue is returned to the client after a post 
            request.ReadWriteTimeout = _ConnectionTimeout; // Time in milli secs to complete entire request/response

            // The credentials go in request headers that must be set before BeginGetResponse
            // starts the request.
            request.Headers.Add("ClientId", Username);
            request.Headers.Add("ClientSecret", Password);
            #region GetResponse Async with Timeout
            ManualResetEvent allDone = new ManualResetEvent(false);

            // Same one-watcher pattern as getNonce: completion or expiry after 2 ×
            // ConnectionTimeout releases the caller.
            ThreadPool.RegisterWaitForSingleObject(request.BeginGetResponse((asyncResult) =>
            {
                HttpWebRequest myHttpWebRequest = (HttpWebRequest)asyncResult.AsyncState;

                try
                {
                    HttpWebResponse response = (HttpWebResponse)myHttpWebRequest.EndGetResponse(asyncResult);

                    using (Stream stream = response.GetResponseStream())
                    {
                        using (StreamReader sr = new StreamReader(stream))
                        {
                            string body = sr.ReadToEnd();
                            // On success the whole LicenseProductResult comes from the reply body.
                            infoResult = JsonExtension.FromJson<LicenseProductResult>(body);
                        }
                    }

                    response.Close();
                }
                catch (WebException ex)
                {
                    if (ex.Status == WebExceptionStatus.ProtocolError)
                    {
                        infoResult.Error = (int)ex.Status;
                        infoResult.ErrorMessage = ex.Message;
                        if (ex.Response != null)
                        {
                            //other http status codes 
                            HttpWebResponse resp = ex.Response as HttpWebResponse;

                            infoResult.Error = (int)resp.StatusCode;
                        }
                    }
                    else if (ex.Status != WebExceptionStatus.RequestCanceled)
                    {
                        infoResult.Error = (int)ex.Status;
                        infoResult.ErrorMessage = ex.Message;
                    }
                }
                catch (Exception ex)
                {
                    infoResult.Error = (int)EmumLicenseError.UnknownServerError;
                    infoResult.ErrorMessage = ex.Message;
                }

                allDone.Set();
            }, request).AsyncWaitHandle, (state, timedOut) =>
            {
                if (timedOut)
                {
                    HttpWebRequest request2 = state as HttpWebRequest;
                    if (request2 != null)
                    {
                        request2.Abort();
                    }
                    infoResult.Error = (int)EmumLicenseError.Timeout;
                    infoResult.ErrorMessage = LicenseErrorHelper.GetInstance()[EmumLicenseError.Timeout].Description;
                    allDone.Set();
                }
            }, request, ConnectionTimeout * 2, true);

            // Blocks until a callback signals; the result returned is whatever state the callbacks
            // left.
            allDone.WaitOne();
            #endregion

            request = null;
            return infoResult;
        }

        /// <summary>
        /// Async counterpart of GetLicenseProducts. Errors are mapped as in getNonceAsync.
        /// </summary>
        public async Task<LicenseProductResult> GetLicenseProductsAsync(string productCode)
        {
            LicenseProductResult infoResult = new LicenseProductResult();

            string url = "api/LicenseProducts";
            string _query = "";
            if (!string.IsNullOrWhiteSpace(productCode))
            {
                // A blank productCode sends no query, the same as the synchronous version.
                _query = "?productCode=" + productCode;
            }
            Uri uriUrl = new Uri(string.Format("{0}{1}{2}", UriScheme, Uri.SchemeDelimiter, Host), UriKind.Absolute);
            Uri uriTemp = new Uri(url + _query, UriKind.Relative);
            UriBuilder urlBuilder = new UriBuilder(new Uri(uriUrl, uriTemp));

            HttpClientHandler handler = new HttpClientHandler
            {
                UseDefaultCredentials = true,
                ServerCertificateCustomValidationCallback = (requestMessage, certificate, chain, sslErrors) => sslErrors == SslPolicyErrors.None
            };
            HttpClient client = new HttpClient(handler);
            try
            {
                // Like the other Async methods, the timeout is truncated to whole seconds, so 3000
                // ms gives 3 s.
                client.Timeout = new TimeSpan(0, 0, ConnectionTimeout / 1000);
                // DefaultRequestHeaders on this per-call client apply only to the request it
                // sends.
                client.DefaultRequestHeaders.Add("ClientId", Username);
                client.DefaultRequestHeaders.Add("ClientSecret", Password);

                // A non-success status throws HttpRequestException before any deserialization, so
                // an error body is never read.
                string response = await client.GetStringAsync(urlBuilder.ToString());
                infoResult = JsonExtension.FromJson<LicenseProductResult>(response);
            }
            catch (HttpRequestException ex)
            {
                infoResult.Error = ex.HResult;
                infoResult.ErrorMessage = ex.Message;
                if (ex.InnerException != null)
                {
                    infoResult.ErrorMessage = infoResult.ErrorMessage + Environment.NewLine + ex.InnerException.Message;
                }
                // Looks for an enum value between 200 and 505 in the message text, in ascending
                // value order, as in getNonceAsync.
                List<EmumLicenseError> srLicenseErrorDic = Enum.GetValues(typeof(EmumLicenseError)).Cast<EmumLicenseError>().Where(x => (int)x >= 200 && (int)x <= 505).ToList();
                foreach (EmumLicenseError ai in srLicenseErrorDic)
                {
                    if (infoResult.ErrorMessage.Contains(((int)ai).ToString()))
                    {
                        infoResult.Error = (int)ai;
                        break;
                    }
                }
            }
            catch (TaskCanceledException ex)
            {
                // An HttpClient timeout appears as TaskCanceledException and is mapped to the
                // Timeout code.
                infoResult.Error = (int)EmumLicenseError.Timeout;
                infoResult.ErrorMessage = LicenseErrorHelper.GetInstance()[EmumLicenseError.Timeout].Description;
            }
            catch (Exception ex)
            {
                infoResult.Error = (int)EmumLicenseError.UnknownServerError;
                infoResult.ErrorMessage = ex.Message;
            }

            // Also disposes the handler created for this call.
            client.Dispose();
            return infoResult;
        }
        /// <summary>
        /// Posts a new-license request for the named product and returns the server's
        /// LicenseCreateResult, or an Error-filled one on failure.
        /// </summary>
        public LicenseCreateResult LicenseCreate(string productName)
        {
            LicenseCreateResult infoResult = new LicenseCreateResult();

            #region WebAPI option
            string method = WebRequestMethods.Http.Post; //  HTTP Post 
            string url = "api/LicenseAsserts";
            #endregion

            string _query = "";
            // A null, empty or whitespace product name throws before any network work. The
            // ArgumentNullException carries no parameter name.
            if (string.IsNullOrWhiteSpace(productName))
            {
                throw new ArgumentNullException();
            }

            Uri uriUrl = new Uri(string.Format("{0}{1}{2}", UriScheme, Uri.SchemeDelimiter, Host));
            Uri uriTemp = new Uri(url + _query, UriKind.Relative);
            string result = new UriBuilder(new Uri(uriUrl, uriTemp)).ToString();

            HttpWebRequest request = WebRequest.Create(result) as HttpWebRequest;
            request.Method = method;
            request.Credentials = CredentialCache.DefaultCredentials;
            request.ServerCertificateValidationCallback += (requestMessage, certificate, chain, sslErrors) => sslErrors == SslPolicyErrors.None;
            request.Timeout = _ConnectionTimeout;
            request.ContinueTimeout = _ConnectionTimeout;  // the time in milliseconds before a value of 100 continue is returned to the client after a post 
            request.ReadWriteTimeout = _ConnectionTimeout; // Time in milli secs to complete entire request/response
            // The headers and content type must be in place before BeginGetRequestStream, because
            // HttpWebRequest does not allow header changes once the request stream has been
            // obtained.
            request.ContentType = "application/json";
            request.Headers.Add("ClientId", Username);
            request.Headers.Add("ClientSecret", Password);

            #region GetRequestStream with Timeout
            // One event covers both stages of the POST. Whichever stage finishes or fails last on
            // its path sets it.
            ManualResetEvent allDone = new ManualResetEvent(false);

            // The POST runs in two guarded stages: BeginGetRequestStream, watched by the outer
            // watcher, and then, from inside its callback, BeginGetResponse with a second watcher.
            // Each stage may take up to 2 × ConnectionTimeout, so with 3000 ms the caller can wait
            // about 6 s for the stream plus 6 s for the reply.
            ThreadPool.RegisterWaitForSingleObject(request.BeginGetRequestStream((asyncResult1) =>
            {
                HttpWebRequest myHttpWebRequest = (HttpWebRequest)asyncResult1.AsyncState;

                try
                {
                    var stream = myHttpWebRequest.EndGetRequestStream(asyncResult1);
                    // The body is the JSON of a LicenseCreateRequest that carries only
                    // ProductName, written as UTF-8 bytes.
                    LicenseCreateRequest licCreateRequest = new LicenseCreateRequest() { ProductName = productName };
                    string PostData = JsonExtension.ToJson(licCreateRequest);
                    byte[] sendData = UTF8Encoding.UTF8.GetBytes(PostData);
                    stream.Write(sendData, 0, sendData.Length);
                    // Closing the stream completes the upload; only then is the response
                    // requested.
                    stream.Close();

                    #region GetResponse Async with Timeout
                    // The response stage starts only after the body is fully written. On the
                    // success path this callback or its own watcher sets allDone, not the outer
                    // stage.
                    ThreadPool.RegisterWaitForSingleObject(myHttpWebRequest.BeginGetResponse((asyncResult2) =>
                    {
                        HttpWebRequest myHttpWebRequest3 = (HttpWebRequest)asyncResult2.AsyncState;

                        try
                        {
                            HttpWebResponse response = (HttpWebResponse)myHttpWebRequest3.EndGetResponse(asyncResult2);

                            using (Stream stream2 = response.GetResponseStream())
                            {
                                using (StreamReader sr = new StreamReader(stream2))
                                {
                                    string body = sr.ReadToEnd();
                                    // On success the whole result is replaced by the server's
                                    // LicenseCreateResult.
                                    infoResult = JsonExtension.FromJson<LicenseCreateResult>(body);
                                }
                            }

                            response.Close();
                        }
                        catch (WebException ex)
                        {
                            if (ex.Status == WebExceptionStatus.ProtocolError)
                            {
                                infoResult.Error = (int)ex.Status;
                                infoResult.ErrorMessage = ex.Message;
                                if (ex.Response != null)
                                {
                                    //other http status codes 
                                    HttpWebResponse resp = ex.Response as HttpWebResponse;

                                    // An HTTP error reply leaves its status code in Error, for
                                    // example 409 if the server returns that.
                                    infoResult.Error = (int)resp.StatusCode;
                                }
                            }
                            else if (ex.Status != WebExceptionStatus.RequestCanceled)
                            {
                                infoResult.Error = (int)ex.Status;
                                infoResult.ErrorMessage = ex.Message;
                            }
                        }
                        catch (Exception ex)
                        {
                            infoResult.Error = (int)EmumLicenseError.UnknownServerError;
                            infoResult.ErrorMessage = ex.Message;
                        }
                        // Signals after the reply is handled or its error recorded, releasing the
                        // caller.
                        allDone.Set();
                    }, myHttpWebRequest).AsyncWaitHandle, (state2, timedOut2) =>
                    {
                        // Fires if the reply did not arrive within 2 × ConnectionTimeout after the
                        // body was sent.
                        if (timedOut2)
                        {
                            HttpWebRequest request2 = state2 as HttpWebRequest;
                            if (request2 != null)
                            {
                                request2.Abort();
                            }
                            infoResult.Error = (int)EmumLicenseError.Timeout;
                            infoResult.ErrorMessage = LicenseErrorHelper.GetInstance()[EmumLicenseError.Timeout].Description;
                            allDone.Set();
                        }
                    }, myHttpWebRequest, ConnectionTimeout * 2, true);
                    #endregion
                }
                catch (Exception ex)
                {
                    // Failures while opening or writing the request stream, or while starting the
                    // response stage, end the call here. This catch must set allDone itself
                    // because no response callback will run.
                    infoResult.Error = (int)EmumLicenseError.UnknownServerError;
                    infoResult.ErrorMessage = ex.Message;
                    allDone.Set();
                }
            }, request).AsyncWaitHandle, (state, timedOut) =>
            {
                // Fires if the request stream was not obtained within 2 × ConnectionTimeout. Once
                // the stream stage completes, its handle is signaled and this callback runs with
                // timedOut false.
                if (timedOut)
                {
                    HttpWebRequest request2 = state as HttpWebRequest;
                    if (request2 != null)
                    {
                        request2.Abort();
                    }
                    infoResult.Error = (int)EmumLicenseError.Timeout;
                    infoResult.ErrorMessage = LicenseErrorHelper.GetInstance()[EmumLicenseError.Timeout].Description;
                    allDone.Set();
                }
            }, request, ConnectionTimeout * 2, true);

            // Returns only after one of the four possible signal points has set the event.
            allDone.WaitOne();
            #endregion
            request = null;

            return infoResult;
        }

        /// <summary>
        /// Async counterpart of LicenseCreate, using HttpClient.PostAsync.
        /// </summary>
        public async Task<LicenseCreateResult> LicenseCreateAsync(string productName)
        {
            LicenseCreateResult infoResult = new LicenseCreateResult();
            string url = "api/LicenseAsserts";

            string _query = "";
            // Because the method is async, this ArgumentNullException is not thrown at the call.
            // It is stored in the returned Task and raised when the task is awaited.
            if (string.IsNullOrWhiteSpace(productName))
            {
                throw new ArgumentNullException();
            }

            // The URL and the client setup below run before the try block. A malformed Host, or a
            // timeout that truncates to zero seconds and is rejected by HttpClient, therefore
            // faults the task instead of producing an Error code.
            Uri uriUrl = new Uri(string.Format("{0}{1}{2}", UriScheme, Uri.SchemeDelimiter, Host));
            Uri uriTemp = new Uri(url + _query, UriKind.Relative);
            UriBuilder urlBuilder = new UriBuilder(new Uri(uriUrl, uriTemp));

            HttpClientHandler handler = new HttpClientHandler
            {
                UseDefaultCredentials = true,
                ServerCertificateCustomValidationCallback = (requestMessage, certificate, chain, sslErrors) => sslErrors == SslPolicyErrors.None
            };

            // The body is built from the same single-field LicenseCreateRequest as the synchronous
            // version.
            LicenseCreateRequest request = new LicenseCreateRequest() { ProductName = productName };
            string PostData = JsonExtension.ToJson(request);

            HttpClient client = new HttpClient(handler);
            client.Timeout = new TimeSpan(0, 0, ConnectionTimeout / 1000);
            // Adds a custom header literally named "ContentType". The body's actual Content-Type
            // header comes from the StringContent built below.
            client.DefaultRequestHeaders.Add("ContentType", "application/json");
            client.DefaultRequestHeaders.Add("ClientId", Username);
            client.DefaultRequestHeaders.Add("ClientSecret", Password);

            try
            {
                // StringContent encodes the JSON as UTF-8 and labels it application/json with a
                // charset.
                StringContent sc = new StringContent(PostData, Encoding.UTF8, "application/json");
                HttpResponseMessage response = await client.PostAsync(urlBuilder.ToString(), sc);

                // A non-2xx reply throws HttpRequestException here, so an error body is never
                // deserialized; the catch takes Error from the status number in the message.
                response.EnsureSuccessStatusCode();
                string body = await response.Content.ReadAsStringAsync();
                infoResult = JsonExtension.FromJson<LicenseCreateResult>(body);
            }
            catch (HttpRequestException ex)
            {
                infoResult.Error = ex.HResult;
                infoResult.ErrorMessage = ex.Message;
                if (ex.InnerException != null)
                {
                    infoResult.ErrorMessage = infoResult.ErrorMessage + Environment.NewLine + ex.InnerException.Message;
                }
                // Same digit search as getNonceAsync: the lowest enum value from 200 to 505 whose
                // digits appear in the message wins, otherwise HResult stays.
                List<EmumLicenseError> srLicenseErrorDic = Enum.GetValues(typeof(EmumLicenseError)).Cast<EmumLicenseError>().Where(x => (int)x >= 200 && (int)x <= 505).ToList();
                foreach (EmumLicenseError ai in srLicenseErrorDic)
                {
                    if (infoResult.ErrorMessage.Contains(((int)ai).ToString()))
                    {
                        infoResult.Error = (int)ai;
                        break;
                    }
                }
            }
            catch (TaskCanceledException ex)
            {
                // A TaskCanceledException here is the HttpClient timeout and maps to the Timeout
                // code.
                infoResult.Error = (int)EmumLicenseError.Timeout;
                infoResult.ErrorMessage = LicenseErrorHelper.GetInstance()[EmumLicenseError.Timeout].Description;
            }
            catch (Exception ex)
            {
                infoResult.Error = (int)EmumLicenseError.UnknownServerError;
                infoResult.ErrorMessage = ex.Message;
            }

            // Disposes the client and its handler; no HttpClient outlives the call.
            client.Dispose();

            return infoResult;
        }
        /// <summary>
        /// Posts the caller's LicenseActiveRequest to the activation path and returns the server's
        /// LicenseActiveResult, or an Error-filled one.
        /// </summary>
        public LicenseActiveResult LicenseActive(LicenseActiveRequest request)
        {
            LicenseActiveResult infoResult = new LicenseActiveResult();

            #region WebAPI option
            string method = WebRequestMethods.Http.Post; //  HTTP Post 
            string url = "api/LicenseActive";
            #endregion

            string _query = "";
            // Only a null request is rejected; its fields are sent as they are, without checks.
            if (request == null)
            {
                throw new ArgumentNullException();
            }

            Uri uriUrl = new Uri(string.Format("{0}{1}{2}", UriScheme, Uri.SchemeDelimiter, Host));
            Uri uriTemp = new Uri(url + _query, UriKind.Relative);
            string result = new UriBuilder(new Uri(uriUrl, uriTemp)).ToString();

            HttpWebRequest webRequest = WebRequest.Create(result) as HttpWebRequest;
            webRequest.Method = method;
            webRequest.Credentials = CredentialCache.DefaultCredentials;
            webRequest.ServerCertificateValidationCallback += (requestMessage, certificate, chain, sslErrors) => sslErrors == SslPolicyErrors.None;
            webRequest.Timeout = _ConnectionTimeout;
            webRequest.ContinueTimeout = _ConnectionTimeout;  // the time in milliseconds before a value of 100 continue is returned to the client after a post 
            webRequest.ReadWriteTimeout = _ConnectionTimeout; // Time in milli secs to complete entire request/response
            // Headers and content type are set before the stream stage, for the same reason as in
            // LicenseCreate.
            webRequest.ContentType = "application/json";
            webRequest.Headers.Add("ClientId", Username);
            webRequest.Headers.Add("ClientSecret", Password);

            #region GetRequestStream with Timeout
            ManualResetEvent allDone = new ManualResetEvent(false);

            // Two-stage POST as in LicenseCreate: the outer watcher guards obtaining the request
            // stream, and an inner one guards the reply.
            ThreadPool.RegisterWaitForSingleObject(webRequest.BeginGetRequestStream((asyncResult1) =>
            {
                HttpWebRequest myHttpWebRequest = (HttpWebRequest)asyncResult1.AsyncState;

                try
                {
                    var stream = myHttpWebRequest.EndGetRequestStream(asyncResult1);
                    // The JSON is produced inside the stream callback, from the same request
                    // instance the caller passed.
                    string PostData = JsonExtension.ToJson(request);
                    byte[] sendData = UTF8Encoding.UTF8.GetBytes(PostData);
                    stream.Write(sendData, 0, sendData.Length);
                    stream.Close();

                    // The response stage begins only after the stream is closed; this stage's
                    // callback or watcher sets allDone on the success path.
                    ThreadPool.RegisterWaitForSingleObject(myHttpWebRequest.BeginGetResponse((asyncResult2) =>
                    {
                        HttpWebRequest myHttpWebRequest3 = (HttpWebRequest)asyncResult2.AsyncState;

                        try
                        {
                            HttpWebResponse response = (HttpWebResponse)myHttpWebRequest3.EndGetResponse(asyncResult2);

                            using (Stream stream2 = response.GetResponseStream())
                            {
                                using (StreamReader sr = new StreamReader(stream2))
                                {
                                    string body = sr.ReadToEnd();
                                    // On success the whole LicenseActiveResult comes from the
                                    // reply body.
                                    infoResult = JsonExtension.FromJson<LicenseActiveResult>(body);
                                }
                            }

                            response.Close();
                        }
                        catch (WebException ex)
                        {
                            if (ex.Status == WebExceptionStatus.ProtocolError)
                            {
                                infoResult.Error = (int)ex.Status;
                                infoResult.ErrorMessage = ex.Message;
                                if (ex.Response != null)
                                {
                                    //other http status codes 
                                    HttpWebResponse resp = ex.Response as HttpWebResponse;

                                    infoResult.Error = (int)resp.StatusCode;
                                }
                            }
                            else if (ex.Status != WebExceptionStatus.RequestCanceled)
                            {
                                infoResult.Error = (int)ex.Status;
                                infoResult.ErrorMessage = ex.Message;
                            }
                        }
                        catch (Exception ex)
                        {
                            infoResult.Error = (int)EmumLicenseError.UnknownServerError;
                            infoResult.ErrorMessage = ex.Message;
                        }
                        allDone.Set();
                    }, myHttpWebRequest).AsyncWaitHandle, (state2, timedOut2) =>
                    {
                        // Expires if the reply has not arrived within 2 × ConnectionTimeout after
                        // the body was written.
                        if (timedOut2)
                        {
                            HttpWebRequest request2 = state2 as HttpWebRequest;
                            if (request2 != null)
                            {
                                request2.Abort();
                            }
                            infoResult.Error = (int)EmumLicenseError.Timeout;
                            infoResult.ErrorMessage = LicenseErrorHelper.GetInstance()[EmumLicenseError.Timeout].Description;
                            allDone.Set();
                        }
                    }, myHttpWebRequest, ConnectionTimeout * 2, true);
                }
                catch (Exception ex)
                {
                    // Besides recording UnknownServerError, this catch writes the full exception
                    // to the console. It must set allDone because no response stage is running.
                    Console.WriteLine(ex.ToString());
                    infoResult.Error = (int)EmumLicenseError.UnknownServerError;
                    infoResult.ErrorMessage = ex.Message;
                    allDone.Set();
                }
            }, webRequest).AsyncWaitHandle, (state, timedOut) =>
            {
                // Guards only the request-stream stage and does nothing once that stage has
                // completed.
                if (timedOut)
                {
                    HttpWebRequest request2 = state as HttpWebRequest;
                    if (request2 != null)
                    {
                        request2.Abort();
                    }
                    infoResult.Error = (int)EmumLicenseError.Timeout;
                    infoResult.ErrorMessage = LicenseErrorHelper.GetInstance()[EmumLicenseError.Timeout].Description;
                    allDone.Set();
                }
            }, webRequest, ConnectionTimeout * 2, true);

            // Blocks the caller until one of the callbacks signals.
            allDone.WaitOne();
            #endregion
            webRequest = null;

            return infoResult;
        }
        /// <summary>
        /// Async counterpart of LicenseActive. Failures map to Error codes as in
        /// LicenseCreateAsync.
        /// </summary>
        public async Task<LicenseActiveResult> LicenseActiveAsync(LicenseActiveRequest request)
        {
            LicenseActiveResult infoResult = new LicenseActiveResult();

            string url = "api/LicenseActive";

            string _query = "";
            if (request == null)
            {
                // Thrown inside an async method, so it surfaces when the returned Task is awaited.
                throw new ArgumentNullException();
            }

            Uri uriUrl = new Uri(string.Format("{0}{1}{2}", UriScheme, Uri.SchemeDelimiter, Host));
            Uri uriTemp = new Uri(url + _query, UriKind.Relative);
            UriBuilder urlBuilder = new UriBuilder(new Uri(uriUrl, uriTemp));

            HttpClientHandler handler = new HttpClientHandler
            {
                UseDefaultCredentials = true,
                ServerCertificateCustomValidationCallback = (requestMessage, certificate, chain, sslErrors) => sslErrors == SslPolicyErrors.None
            };

            // The caller's request object is serialized before any network work, so its state at
            // this moment is what gets sent.
            string PostData = JsonExtension.ToJson(request);

            HttpClient client = new HttpClient(handler);
            client.Timeout = new TimeSpan(0, 0, ConnectionTimeout / 1000);
            // The "ContentType" default header is separate from the Content-Type that
            // StringContent sets on the body.
            client.DefaultRequestHeaders.Add("ContentType", "application/json");
            client.DefaultRequestHeaders.Add("ClientId", Username);
            client.DefaultRequestHeaders.Add("ClientSecret", Password);

            try
            {
                StringContent sc = new StringContent(PostData, Encoding.UTF8, "application/json");
                HttpResponseMessage response = await client.PostAsync(urlBuilder.ToString(), sc);

                // A non-success status throws HttpRequestException, whose message yields the Error
                // code below.
                response.EnsureSuccessStatusCode();
                string body = await response.Content.ReadAsStringAsync();
                infoResult = JsonExtension.FromJson<LicenseActiveResult>(body);
            }
            catch (HttpRequestException ex)
            {
                infoResult.Error = ex.HResult;
                infoResult.ErrorMessage = ex.Message;
                if (ex.InnerException != null)
                {
                    infoResult.ErrorMessage = infoResult.ErrorMessage + Environment.NewLine + ex.InnerException.Message;
                }
                // Finds the lowest enum value from 200 to 505 whose digits occur in the message
                // text; if none occur, HResult remains.
                List<EmumLicenseError> srLicenseErrorDic = Enum.GetValues(typeof(EmumLicenseError)).Cast<EmumLicenseError>().Where(x => (int)x >= 200 && (int)x <= 505).ToList();
                foreach (EmumLicenseError ai in srLicenseErrorDic)
                {
                    if (infoResult.ErrorMessage.Contains(((int)ai).ToString()))
                    {
                        infoResult.Error = (int)ai;
                        break;
                    }
                }
            }
            catch (TaskCanceledException ex)
            {
                // Maps the HttpClient timeout to the Timeout code and its description.
                infoResult.Error = (int)EmumLicenseError.Timeout;
                infoResult.ErrorMessage = LicenseErrorHelper.GetInstance()[EmumLicenseError.Timeout].Description;
            }
            catch (Exception ex)
            {
                infoResult.Error = (int)EmumLicenseError.UnknownServerError;
                infoResult.ErrorMessage = ex.Message;
            }

            client.Dispose();
            return infoResult;
        }
        /// <summary>
        /// Posts a removal request built from a license key, request code and activation code,
        /// returning a LicenseResult.
        /// </summary>
        public LicenseResult LicenseRemove(string licenseKey, string requestCode, string activationCode)
        {
            LicenseResult infoResult = new LicenseResult();
            #region WebAPI option
            string method = WebRequestMethods.Http.Post; //  HTTP Post 
            string url = "api/LicenseRemove";
            #endregion

            string _query = "";
            // All three values are required; any null, empty or whitespace one throws before a
            // connection is made.
            if (string.IsNullOrWhiteSpace(licenseKey) || string.IsNullOrWhiteSpace(requestCode) || string.IsNullOrWhiteSpace(activationCode))
            {
                throw new ArgumentNullException();
            }

            Uri uriUrl = new Uri(string.Format("{0}{1}{2}", UriScheme, Uri.SchemeDelimiter, Host));
            // The three strings are packed into a LicenseRemoveRequest whose JSON becomes the POST
            // body.
            LicenseRemoveRequest request = new LicenseRemoveRequest();
            request.LicenseKey = licenseKey;
            request.RequestCode = requestCode;
            request.ActivationCode = activationCode;

            Uri uriTemp = new Uri(url + _query, UriKind.Relative);
            string result = new UriBuilder(new Uri(uriUrl, uriTemp)).ToString();

            HttpWebRequest webRequest = WebRequest.Create(result) as HttpWebRequest;
            webRequest.Method = method;
            webRequest.Credentials = CredentialCache.DefaultCredentials;
            webRequest.ServerCertificateValidationCallback += (requestMessage, certificate, chain, sslErrors) => sslErrors == SslPolicyErrors.None;
            webRequest.Timeout = _ConnectionTimeout;
            webRequest.ContinueTimeout = _ConnectionTimeout;  // the time in milliseconds before a value of 100 continue is returned to the client after a post 
            webRequest.ReadWriteTimeout = _ConnectionTimeout; // Time in milli secs to complete entire request/response
            webRequest.ContentType = "application/json";
            webRequest.Headers.Add("ClientId", Username);
            webRequest.Headers.Add("ClientSecret", Password);

            #region GetRequestStream with Timeout
            ManualResetEvent allDone = new ManualResetEvent(false);

            // Same two-stage POST as LicenseCreate, each stage guarded for 2 × ConnectionTimeout.
            ThreadPool.RegisterWaitForSingleObject(webRequest.BeginGetRequestStream((asyncResult1) =>
            {
                HttpWebRequest myHttpWebRequest = (HttpWebRequest)asyncResult1.AsyncState;

                try
                {
                    var stream = myHttpWebRequest.EndGetRequestStream(asyncResult1);
                    // Serializes the removal request inside the stream callback, just before the
                    // bytes are written.
                    string PostData = JsonExtension.ToJson(request);
                    byte[] sendData = UTF8Encoding.UTF8.GetBytes(PostData);
                    stream.Write(sendData, 0, sendData.Length);
                    stream.Close();

                    ThreadPool.RegisterWaitForSingleObject(myHttpWebRequest.BeginGetResponse((asyncResult2) =>
                    {
                        HttpWebRequest myHttpWebRequest3 = (HttpWebRequest)asyncResult2.AsyncState;

                        try
                        {
                            HttpWebResponse response = (HttpWebResponse)myHttpWebRequest3.EndGetResponse(asyncResult2);

                            using (Stream stream2 = response.GetResponseStream())
                            {
                                using (StreamReader sr = new StreamReader(stream2))
                                {
                                    string body = sr.ReadToEnd();
                                    // On success the whole LicenseResult comes from the reply
                                    // body.
                                    infoResult = JsonExtension.FromJson<LicenseResult>(body);
                                }
                            }

                            response.Close();
                        }
                        catch (WebException ex)
                        {
                            if (ex.Status == WebExceptionStatus.ProtocolError)
                            {
                                infoResult.Error = (int)ex.Status;
                                infoResult.ErrorMessage = ex.Message;
                                if (ex.Response != null)
                                {
                                    //other http status codes 
                                    HttpWebResponse resp = ex.Response as HttpWebResponse;

                                    infoResult.Error = (int)resp.StatusCode;
                                }
                            }
                            else if (ex.Status != WebExceptionStatus.RequestCanceled)
                            {
                                infoResult.Error = (int)ex.Status;
                                infoResult.ErrorMessage = ex.Message;
                            }
                        }
                        catch (Exception ex)
                        {
                            infoResult.Error = (int)EmumLicenseError.UnknownServerError;
                            infoResult.ErrorMessage = ex.Message;
                        }
                        allDone.Set();
                    }, myHttpWebRequest).AsyncWaitHandle, (state2, timedOut2) =>
                    {
                        if (timedOut2)
                        {
                            HttpWebRequest request2 = state2 as HttpWebRequest;
                            if (request2 != null)
                            {
                                request2.Abort();
                            }
                            infoResult.Error = (int)EmumLicenseError.Timeout;
                            infoResult.ErrorMessage = LicenseErrorHelper.GetInstance()[EmumLicenseError.Timeout].Description;
                            allDone.Set();
                        }
                    }, myHttpWebRequest, ConnectionTimeout * 2, true);
                }
                catch (Exception ex)
                {
                    // Writes the full exception to the console, records UnknownServerError and
                    // releases the caller, since no response stage is running.
                    Console.WriteLine(ex.ToString());
                    infoResult.Error = (int)EmumLicenseError.UnknownServerError;
                    infoResult.ErrorMessage = ex.Message;
                    allDone.Set();
                }
            }, webRequest).AsyncWaitHandle, (state, timedOut) =>
            {
                if (timedOut)
                {
                    HttpWebRequest request2 = state as HttpWebRequest;
                    if (request2 != null)
                    {
                        request2.Abort();
                    }
                    infoResult.Error = (int)EmumLicenseError.Timeout;
                    infoResult.ErrorMessage = LicenseErrorHelper.GetInstance()[EmumLicenseError.Timeout].Description;
                    allDone.Set();
                }
            }, webRequest, ConnectionTimeout * 2, true);

            // Returns after either stage's completion, failure or timeout has set the event.
            allDone.WaitOne();
            #endregion
            webRequest = null;

            return infoResult;
        }
        /// <summary>
        /// Async counterpart of LicenseRemove, with the same required-argument check and error
        /// mapping as LicenseCreateAsync.
        /// </summary>
        public async Task<LicenseResult> LicenseRemoveAsync(string licenseKey, string requestCode, string activationCode)
        {
            LicenseResult infoResult = new LicenseResult();

            string url = "api/LicenseRemove";

            string _query = "";
            // Any blank argument produces an ArgumentNullException carried by the returned Task.
            if (string.IsNullOrWhiteSpace(licenseKey) || string.IsNullOrWhiteSpace(requestCode) || string.IsNullOrWhiteSpace(activationCode))
            {
                throw new ArgumentNullException();
            }

            Uri uriUrl = new Uri(string.Format("{0}{1}{2}", UriScheme, Uri.SchemeDelimiter, Host));
            Uri uriTemp = new Uri(url + _query, UriKind.Relative);
            UriBuilder urlBuilder = new UriBuilder(new Uri(uriUrl, uriTemp));

            LicenseRemoveRequest request = new LicenseRemoveRequest();
            request.LicenseKey = licenseKey;
            request.RequestCode = requestCode;
            request.ActivationCode = activationCode;

            HttpClientHandler handler = new HttpClientHandler
            {
                UseDefaultCredentials = true,
                ServerCertificateCustomValidationCallback = (requestMessage, certificate, chain, sslErrors) => sslErrors == SslPolicyErrors.None
            };

            // The removal request is serialized once, before the client is created.
            string PostData = JsonExtension.ToJson(request);

            HttpClient client = new HttpClient(handler);
            client.Timeout = new TimeSpan(0, 0, ConnectionTimeout / 1000);
            client.DefaultRequestHeaders.Add("ContentType", "application/json");
            client.DefaultRequestHeaders.Add("ClientId", Username);
            client.DefaultRequestHeaders.Add("ClientSecret", Password);

            try
            {
                StringContent sc = new StringContent(PostData, Encoding.UTF8, "application/json");
                HttpResponseMessage response = await client.PostAsync(urlBuilder.ToString(), sc);

                // A non-2xx status throws here, and the catch below derives Error from it.
                response.EnsureSuccessStatusCode();
                string body = await response.Content.ReadAsStringAsync();
                infoResult = JsonExtension.FromJson<LicenseResult>(body);
            }
            catch (HttpRequestException ex)
            {
                infoResult.Error = ex.HResult;
                infoResult.ErrorMessage = ex.Message;
                if (ex.InnerException != null)
                {
                    infoResult.ErrorMessage = infoResult.ErrorMessage + Environment.NewLine + ex.InnerException.Message;
                }
                // Status digits are recovered from the message text, lowest matching enum value
                // first.
                List<EmumLicenseError> srLicenseErrorDic = Enum.GetValues(typeof(EmumLicenseError)).Cast<EmumLicenseError>().Where(x => (int)x >= 200 && (int)x <= 505).ToList();
                foreach (EmumLicenseError ai in srLicenseErrorDic)
                {
                    if (infoResult.ErrorMessage.Contains(((int)ai).ToString()))
                    {
                        infoResult.Error = (int)ai;
                        break;
                    }
                }
            }
            catch (TaskCanceledException ex)
            {
                infoResult.Error = (int)EmumLicenseError.Timeout;
                infoResult.ErrorMessage = LicenseErrorHelper.GetInstance()[EmumLicenseError.Timeout].Description;
            }
            catch (Exception ex)
            {
                infoResult.Error = (int)EmumLicenseError.UnknownServerError;
                infoResult.ErrorMessage = ex.Message;
            }

            client.Dispose();
            return infoResult;
        }
        /// <summary>
        /// Sends a GET to the same "api/LicenseActive" path that LicenseActive posts to. The value
        /// travels in the query instead of a body.
        /// </summary>
        public LicenseInfoGetResult LicenseVerify(string value)
        {
            LicenseInfoGetResult infoResult = new LicenseInfoGetResult();

            #region WebAPI option
            string method = WebRequestMethods.Http.Get; //  HTTP Get 
            string url = "api/LicenseActive";
            #endregion

            string _query = "";
            // A null, empty or whitespace value throws before the request is built.
            if (string.IsNullOrWhiteSpace(value))
            {
                throw new ArgumentNullException();
            }

            // The value is UTF-8 encoded and then Base64, so "abc" becomes "YWJj". Base64 output
            // may contain '+', '/' and '=', which are appended to the query as they are.
            string byteValue = Convert.ToBase64String(Encoding.UTF8.GetBytes(value));
            _query = "?v=" + byteValue;

            Uri uriUrl = new Uri(string.Format("{0}{1}{2}", UriScheme, Uri.SchemeDelimiter, Host));
            Uri uriTemp = new Uri(url + _query, UriKind.Relative);
            string result = new UriBuilder(new Uri(uriUrl, uriTemp)).ToString();

            HttpWebRequest webRequest = WebRequest.Create(result) as HttpWebRequest;
            webRequest.Method = method;
            webRequest.Credentials = CredentialCache.DefaultCredentials;
            webRequest.ServerCertificateValidationCallback += (requestMessage, certificate, chain, sslErrors) => sslErrors == SslPolicyErrors.None;
            webRequest.Timeout = _ConnectionTimeout;
            webRequest.ContinueTimeout = _ConnectionTimeout;  // the time in milliseconds before a value of 100 continue is returned to the client after a post 
            webRequest.ReadWriteTimeout = _ConnectionTimeout; // Time in milli secs to complete entire request/response
            webRequest.ContentType = "application/json";
            webRequest.Headers.Add("ClientId", Username);
            webRequest.Headers.Add("ClientSecret", Password);

            #region GetResponse Async with Timeout
            ManualResetEvent allDone = new ManualResetEvent(false);

            // Only a response stage is needed because nothing is written before it; it is guarded
            // by one watcher as in getNonce.
            ThreadPool.RegisterWaitForSingleObject(webRequest.BeginGetResponse((asyncResult) =>
            {
                HttpWebRequest postreq = (HttpWebRequest)asyncResult.AsyncState;

                try
                {
                    HttpWebResponse response = (HttpWebResponse)postreq.EndGetResponse(asyncResult);

                    using (Stream stream = response.GetResponseStream())
                    {
                        using (StreamReader sr = new StreamReader(stream))
                        {
                            string body = sr.ReadToEnd();
                            // On success the whole LicenseInfoGetResult comes from the reply body.
                            infoResult = JsonExtension.FromJson<LicenseInfoGetResult>(body);
                        }
                    }

                    response.Close();
                }
                catch (WebException ex)
                {
                    if (ex.Status == WebExceptionStatus.ProtocolError)
                    {
                        infoResult.Error = (int)ex.Status;
                        infoResult.ErrorMessage = ex.Message;
                        if (ex.Response != null)
                        {
                            //other http status codes 
                            HttpWebResponse resp = ex.Response as HttpWebResponse;

                            infoResult.Error = (int)resp.StatusCode;
                        }
                    }
                    else if (ex.Status != WebExceptionStatus.RequestCanceled)
                    {
                        infoResult.Error = (int)ex.Status;
                        infoResult.ErrorMessage = ex.Message;
                    }
                }
                catch (Exception ex)
                {
                    infoResult.Error = (int)EmumLicenseError.UnknownServerError;
                    infoResult.ErrorMessage = ex.Message;
                }

                allDone.Set();
            }, webRequest).AsyncWaitHandle, (state, timedOut) =>
            {
                // Aborts and records Timeout if no reply arrived within 2 × ConnectionTimeout.
                if (timedOut)
                {
                    HttpWebRequest request2 = state as HttpWebRequest;
                    if (request2 != null)
                    {
                        request2.Abort();
                    }
                    infoResult.Error = (int)EmumLicenseError.Timeout;
                    infoResult.ErrorMessage = LicenseErrorHelper.GetInstance()[EmumLicenseError.Timeout].Description;
                    allDone.Set();
                }
            }, webRequest, ConnectionTimeout * 2, true);

            // Blocks until either the completion callback or the watcher signals.
            allDone.WaitOne();
            #endregion
            webRequest = null;
            return infoResult;
        }
        /// <summary>
        /// Async counterpart of LicenseVerify, sent with GetStringAsync and ClientId/ClientSecret
        /// default headers.
        /// </summary>
        public async Task<LicenseInfoGetResult> LicenseVerifyAsync(string value)
        {
            LicenseInfoGetResult infoResult = new LicenseInfoGetResult();
            string url = "api/LicenseActive";

            string _query = "";
            if (string.IsNullOrWhiteSpace(value))
            {
                throw new ArgumentNullException();
            }

            // Same Base64 encoding of the UTF-8 value as the synchronous version, appended
            // unescaped as "v".
            string byteValue = Convert.ToBase64String(Encoding.UTF8.GetBytes(value));
            _query = "?v=" + byteValue;

            Uri uriUrl = new Uri(string.Format("{0}{1}{2}", UriScheme, Uri.SchemeDelimiter, Host));
            Uri uriTemp = new Uri(url + _query, UriKind.Relative);
            UriBuilder urlBuilder = new UriBuilder(new Uri(uriUrl, uriTemp));

            HttpClientHandler handler = new HttpClientHandler
            {
                UseDefaultCredentials = true,
                ServerCertificateCustomValidationCallback = (requestMessage, certificate, chain, sslErrors) => sslErrors == SslPolicyErrors.None
            };
            HttpClient client = new HttpClient(handler);
            try
            {
                // Timeout is truncated to whole seconds here, as in the other Async methods.
                client.Timeout = new TimeSpan(0, 0, ConnectionTimeout / 1000);
                client.DefaultRequestHeaders.Add("ClientId", Username);
                client.DefaultRequestHeaders.Add("ClientSecret", Password);

                // A non-success status throws HttpRequestException before any deserialization.
                string response = await client.GetStringAsync(urlBuilder.ToString());
                infoResult = JsonExtension.FromJson<LicenseInfoGetResult>(response);
            }
            catch (HttpRequestException ex)
            {
                infoResult.Error = ex.HResult;
                infoResult.ErrorMessage = ex.Message;
                if (ex.InnerException != null)
                {
                    infoResult.ErrorMessage = infoResult.ErrorMessage + Environment.NewLine + ex.InnerException.Message;
                }
                // Picks the lowest enum value from 200 to 505 whose digits appear in the message;
                // otherwise Error keeps the HResult.
                List<EmumLicenseError> srLicenseErrorDic = Enum.GetValues(typeof(EmumLicenseError)).Cast<EmumLicenseError>().Where(x => (int)x >= 200 && (int)x <= 505).ToList();
                foreach (EmumLicenseError ai in srLicenseErrorDic)
                {
                    if (infoResult.ErrorMessage.Contains(((int)ai).ToString()))
                    {
                        infoResult.Error = (int)ai;
                        break;
                    }
                }
            }
            catch (TaskCanceledException ex)
            {
                // A TaskCanceledException from HttpClient is its timeout and maps to the Timeout
                // code.
                infoResult.Error = (int)EmumLicenseError.Timeout;
                infoResult.ErrorMessage = LicenseErrorHelper.GetInstance()[EmumLicenseError.Timeout].Description;
            }
            catch (Exception ex)
            {
                infoResult.Error = (int)EmumLicenseError.UnknownServerError;
                infoResult.ErrorMessage = ex.Message;
            }

            // Disposes the per-call client and its handler before returning the result.
            client.Dispose();
            return infoResult;
        }
    }
}
