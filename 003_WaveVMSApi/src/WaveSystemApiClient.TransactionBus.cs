/*
 * Probes ec2/transactionBus with a Basic Authorization header built from Username and Password
 * rather than GetAuthScheme(), and keeps only the Server response header; the body is never read.
 * getTransactionBus sends the request synchronously and turns a WebException into the HTTP status
 * code or WebExceptionStatus value, while getTransactionBusAsync uses HttpClient and stores the
 * HResult of any exception it catches.
 */
using Newtonsoft.Json;
using System;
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
        /// Reads the transaction bus with Basic authorization
        /// </summary>
        /// <returns>Transaction bus result</returns>
        public getTransactionBusResult getTransactionBus()
        {
            getTransactionBusResult result = new getTransactionBusResult();

            string method = "GET";
            string uriPath = "ec2/transactionBus";
            string queryParams = "";

            // Empty, so the request goes to the bare path.
            var dicQuery = new System.Collections.Generic.Dictionary<string, string>();

            if (dicQuery.Count() > 0)
            {
                queryParams += "?" + string.Join("&", dicQuery.Select(x => { return (x.Key + "=" + x.Value); }));
            }

            // form URL
            Uri uriBase = new Uri(string.Format("{0}{1}{2}", UriScheme, Uri.SchemeDelimiter, HostAddress));

            Uri uriAPI = new Uri(uriPath + queryParams, UriKind.Relative);
            Uri uri = new Uri(uriBase, uriAPI);

            // form request
            var request = (HttpWebRequest)WebRequest.Create(new UriBuilder(uri).ToString());
            request.Method = method;
            request.Credentials = CredentialCache.DefaultCredentials;

            request.ServerCertificateValidationCallback += Utility.RemoteCertificateValidationCallback;
            request.KeepAlive = true;
            // Because GetResponse below is synchronous, this Timeout does bound the call.
            request.Timeout = ConnectionTimeout;
            request.ContinueTimeout = ConnectionTimeout;
            request.ReadWriteTimeout = ConnectionTimeout;
            request.ContentType = "application/json";
            request.UserAgent = "Mozilla/5.0 (Windows NT 10.0; Win64; x64)";
            // Encode the authorization credentials.
            string authInfo = Convert.ToBase64String(Encoding.ASCII.GetBytes(Username + ":" + Password));

            // This is where the username and password is used
            request.Headers.Add("Authorization", "Basic " + authInfo);

            // Only WebException is caught here; any other exception type reaches the caller.
            try
            {
                // Only headers are used; disposing the response closes it without reading the
                // body.
                using (var response = (HttpWebResponse)request.GetResponse())
                    result.Server = response.Headers["Server"];
            }
            catch (WebException ex)
            {
                // An HTTP error reply stores its status code, e.g. 401 for rejected credentials;
                // without a response, such as a refused connection, the WebExceptionStatus value
                // is stored.
                result.Error = ex.Response is HttpWebResponse response ? (int)response.StatusCode : (int)ex.Status;
                result.ErrorMessage = ex.Message;
                // The error response, if any, is closed to release its connection.
                ex.Response?.Close();
            }

            return result;

        }

        /// <summary>
        /// Reads the transaction bus with Basic authorization Asynchronously
        /// </summary>
        /// <returns>Transaction bus result or error status</returns>
        public async Task<getTransactionBusResult> getTransactionBusAsync()
        {
            getTransactionBusResult result = new getTransactionBusResult();

            string uriPath = "ec2/transactionBus";
            string queryParams = "";

            var dicQuery = new System.Collections.Generic.Dictionary<string, string>();

            if (dicQuery.Count() > 0)
            {
                queryParams += "?" + string.Join("&", dicQuery.Select(x => { return (x.Key + "=" + x.Value); }));
            }

            // form URL
            Uri uriBase = new Uri(string.Format("{0}{1}{2}", UriScheme, Uri.SchemeDelimiter, HostAddress), UriKind.Absolute);
            Uri uriAPI = new Uri(uriPath + queryParams, UriKind.Relative);
            Uri uri = new Uri(uriBase, uriAPI);
            UriBuilder uriBuilder = new UriBuilder(uri);

            HttpClientHandler httpClientHandler = new HttpClientHandler();
            // The handler lives only for this call and is disposed with the client.
            httpClientHandler.UseDefaultCredentials = true;
            httpClientHandler.ServerCertificateCustomValidationCallback = Utility.ServerCertificateCustomValidation;


            // form request
            var client = new HttpClient(httpClientHandler);

            try
            {

                // The User-Agent comes from RequestConstants instead of the literal used by the
                // synchronous method.
                client.DefaultRequestHeaders.Add(RequestConstants.UserAgent, RequestConstants.UserAgentValue);

                // Encode the authorization credentials.
                string authInfo = Convert.ToBase64String(Encoding.ASCII.GetBytes(Username + ":" + Password));

                // This is where the username and password is used
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", authInfo);
                // ConnectionTimeout in milliseconds.
                client.Timeout = TimeSpan.FromMilliseconds(ConnectionTimeout);
                // ConfigureAwait(false) lets the rest of the method run on a pool thread instead
                // of the caller's context; EnsureSuccessStatusCode turns a non-2xx reply into an
                // exception handled by the general catch.
                var response = (await client.GetAsync(uriBuilder.ToString()).ConfigureAwait(false)).EnsureSuccessStatusCode();
                // Server stays null when the reply carries no Server header entries to format.
                result.Server = response.Headers.Server?.ToString();
            }
            catch (TaskCanceledException ex)
            {
                // A timeout keeps the exception's HResult with a fixed connection message, not the
                // library's Timeout code.
                result.Error = ex.HResult;
                result.ErrorMessage = "Unable to connect to the remote server";
            }
            catch (Exception ex)
            {
                // Failures go to the console here rather than to Trace.
                result.Error = ex.HResult;
                result.ErrorMessage = ex.Message;
                Console.WriteLine(ex.ToString());
            }

            // Runs after both catches, since neither rethrows.
            client.Dispose();
            client = null;

            return result;
        }
    }
}
