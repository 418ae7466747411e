/*
 * Maps each WaveApiResultError code to a readable English message. The codes cover transport-level
 * failures named like WebExceptionStatus members, followed by HTTP status codes grouped from 1xx
 * to 5xx. The constructor fills the map with one Add per code, and GetInstance gives every caller
 * the same lazily built table. Callers look a code up by key. Because the class is a plain
 * Dictionary, a code without an entry makes the indexer throw KeyNotFoundException, while
 * TryGetValue returns false.
 */
using System.Collections.Generic;

namespace WaveVMSApi
{
    
    /// <summary>
    /// Derives from Dictionary rather than wrapping one, so every Dictionary member, including Add,
    /// Remove and Clear, is open to callers. A change made through the shared instance is seen by
    /// every later GetInstance caller.
    /// </summary>
    public class WaveApiResultErrorDictionary : Dictionary<WaveApiResultError, string>
    {
        /// <summary>
        /// Stays null until the first GetInstance call. After that it holds the shared table for
        /// the rest of the process, since nothing sets it back.
        /// </summary>
        private static WaveApiResultErrorDictionary _Instance;

        /// <summary>
        /// Builds the table on the first call and returns that same object on every later call. For
        /// example, two calls give references for which ReferenceEquals is true.
        /// </summary>
        public static WaveApiResultErrorDictionary GetInstance()
        {
            if(_Instance == null)
            {
                _Instance = new WaveApiResultErrorDictionary();
            }
            return _Instance;
        }

        /// <summary>
        /// Public, so code may still build its own table with new. Such a table holds the same
        /// entries but is a separate object from the GetInstance one. Dictionary.Add throws
        /// ArgumentException on a key already present, so each WaveApiResultError value may be
        /// added only once here. If two enum members shared one numeric value, construction would
        /// fail.
        /// </summary>
        public WaveApiResultErrorDictionary()
        {
            // Success and the codes after it carry the names of System.Net.WebExceptionStatus
            // members. Their texts describe transport-level outcomes, not an HTTP status sent by
            // the server.
            Add(WaveApiResultError.Success, "No error was encountered.");
            Add(WaveApiResultError.NameResolutionFailure, "The name resolver service could not resolve the host name.");
            Add(WaveApiResultError.ConnectFailure, "The remote service point could not be contacted at the transport level.");
            Add(WaveApiResultError.ReceiveFailure, "A complete response was not received from the remote server.");
            Add(WaveApiResultError.SendFailure, "A complete request could not be sent to the remote server.");
            Add(WaveApiResultError.PipelineFailure, "The request was a piplined request and the connection was closed before the response was received.");
            Add(WaveApiResultError.RequestCanceled, "The request was canceled, the System.Net.WebRequest.Abort method was called, or an unclassifiable error occurred. This is the default value for System.Net.WebException.Status.");
            Add(WaveApiResultError.ProtocolError, "The response received from the server was complete but indicated a protocol-level error. For example, an HTTP protocol error such as 401 Access Denied would use this status.");
            Add(WaveApiResultError.ConnectionClosed, "The connection was prematurely closed.");
            Add(WaveApiResultError.TrustFailure, "A server certificate could not be validated.");
            Add(WaveApiResultError.SecureChannelFailure, "An error occurred while establishing a connection using SSL.");
            Add(WaveApiResultError.ServerProtocolViolation, "The server response was not a valid HTTP response.");
            Add(WaveApiResultError.KeepAliveFailure, "The connection for a request that specifies the Keep-alive header was closed unexpectedly.");
            Add(WaveApiResultError.Pending, "An internal asynchronous request is pending.");
            Add(WaveApiResultError.Timeout, "No response was received during the time-out period for a request.");
            Add(WaveApiResultError.ProxyNameResolutionFailure, "The name resolver service could not resolve the proxy host name.");
            Add(WaveApiResultError.UnknownError, "An exception of unknown type has occurred.");
            Add(WaveApiResultError.MessageLengthLimitExceeded, "A message was received that exceeded the specified limit when sending a request or receiving a response from the server.");
            Add(WaveApiResultError.CacheEntryNotFound, "The specified cache entry was not found.");
            Add(WaveApiResultError.RequestProhibitedByCachePolicy, "The request was not permitted by the cache policy. In general, this occurs when a request is not cacheable and the effective policy prohibits sending the request to the server. You might receive this status if a request method implies the presence of a request body, a request method requires direct interaction with the server, or a request contains a conditional header.");
            Add(WaveApiResultError.RequestProhibitedByProxy, "This request was not permitted by the proxy.");

            // From here the keys are named after HTTP status codes. Continue (100) and
            // SwitchingProtocols (101) form the 1xx informational class.
            Add(WaveApiResultError.Continue, "The client can continue with its request.");
            Add(WaveApiResultError.SwitchingProtocols, "The protocol version or protocol is being changed.");

            // The 2xx success codes, from OK (200) to PartialContent (206). OK is a separate key
            // from Success above, so the two must have distinct enum values for both Adds to
            // succeed.
            Add(WaveApiResultError.OK, "The request succeeded and that the requested information is in the response. This is the most common status code to receive.");
            Add(WaveApiResultError.Created, "The request resulted in a new resource created before the response was sent.");
            Add(WaveApiResultError.Accepted, "The request has been accepted for further processing.");
            Add(WaveApiResultError.NonAuthoritativeInformation, "The returned metainformation is from a cached copy instead of the origin server and therefore may be incorrect.");
            Add(WaveApiResultError.NoContent, "The request has been successfully processed and that the response is intentionally blank.");
            Add(WaveApiResultError.ResetContent, "The client should reset (not reload) the current resource.");
            Add(WaveApiResultError.PartialContent, "The client response is a partial response as requested by a GET request that includes a byte range.");

            // The 3xx redirection codes, by their HTTP names. For example, Moved is 301,
            // RedirectMethod is 303 and Unused is the reserved 306.
            Add(WaveApiResultError.MultipleChoices, "The requested information has multiple representations. The default action is to treat this status as a redirect and follow the contents of the Location header associated with this response.");
            Add(WaveApiResultError.Moved, "The requested information has been moved to the URI specified in the Location header. The default action when this status is received is to follow the Location header associated with the response. When the original request method was POST, the redirected request will use the GET method.");
            Add(WaveApiResultError.Redirect, "The requested information is located at the URI specified in the Location header.");
            Add(WaveApiResultError.RedirectMethod, "Automatically redirects the client to the URI specified in the Location header as the result of a POST. The request to the resource specified by the Location header will be made with a GET.");
            Add(WaveApiResultError.NotModified, "The client's cached copy is up to date. The contents of the resource are not transferred.");
            Add(WaveApiResultError.UseProxy, "The request should use the proxy server at the URI specified in the Location header.");
            Add(WaveApiResultError.Unused, "Unused is a proposed extension to the HTTP/1.1 specification that is not fully specified.");
            Add(WaveApiResultError.TemporaryRedirect, "The request information is located at the URI specified in the Location header. The default action when this status is received is to follow the Location header associated with the response. When the original request method was POST, the redirected request will also use the POST method.");

            // The 4xx client-error codes, from BadRequest (400) through UpgradeRequired (426).
            // They include less common ones such as ImATeapot (418), MisdirectedRequest (421) and
            // TooEarly (425).
            Add(WaveApiResultError.BadRequest, "The request could not be understood by the server.");
            Add(WaveApiResultError.Unauthorized, "The requested resource requires authentication. The WWW-Authenticate header contains the details of how to perform the authentication.");
            Add(WaveApiResultError.PaymentRequired, "Equivalent to HTTP status 402.");
            Add(WaveApiResultError.Forbidden, "The server refuses to fulfill the request.");
            Add(WaveApiResultError.NotFound, "The requested resource does not exist on the server.");
            Add(WaveApiResultError.MethodNotAllowed, "The request method (POST or GET) is not allowed on the requested resource.");
            Add(WaveApiResultError.NotAcceptable, "The client has indicated with Accept headers that it will not accept any of the available representations of the resource.");
            Add(WaveApiResultError.ProxyAuthenticationRequired, "The requested proxy requires authentication. The Proxy-authenticate header contains the details of how to perform the authentication.");
            Add(WaveApiResultError.RequestTimeout, "The client did not send a request within the time the server was expecting the request.");
            Add(WaveApiResultError.Conflict, "The request could not be carried out because of a conflict on the server.");
            Add(WaveApiResultError.Gone, "The requested resource is no longer available.");
            Add(WaveApiResultError.LengthRequired, "The required Content-length header is missing.");
            Add(WaveApiResultError.PreconditionFailed, "A condition set for this request failed, and the request cannot be carried out. Conditions are set with conditional request headers like If-Match, If-None-Match, or If-Unmodified-Since.");
            Add(WaveApiResultError.RequestEntityTooLarge, "The request is too large for the server to process.");
            Add(WaveApiResultError.RequestUriTooLong, "The URI is too long.");
            Add(WaveApiResultError.UnsupportedMediaType, "The request is an unsupported type.");
            Add(WaveApiResultError.RequestedRangeNotSatisfiable, "The range of data requested from the resource cannot be returned, either because the beginning of the range is before the beginning of the resource, or the end of the range is after the end of the resource.");
            Add(WaveApiResultError.ExpectationFailed, "An expectation given in an Expect header could not be met by the server.");
            Add(WaveApiResultError.ImATeapot, "The server refuses the attempt to brew coffee with a teapot.");
            Add(WaveApiResultError.MisdirectedRequest, "The request was directed at a server that is not able to produce a response.");
            Add(WaveApiResultError.UnprocessableContent, "The request was well-formed but was unable to be followed due to semantic errors.");
            Add(WaveApiResultError.Locked, "The resource that is being accessed is locked.");
            Add(WaveApiResultError.FailedDependency, "The request failed due to failure of a previous request.");
            Add(WaveApiResultError.TooEarly, "Indicates that the server is unwilling to risk processing a request that might be replayed.");
            Add(WaveApiResultError.UpgradeRequired, "The client should switch to a different protocol such as TLS/1.0.");

            // The 5xx server-error codes, from InternalServerError (500) to
            // HttpVersionNotSupported (505). Any code not added in this constructor has no message
            // in the table.
            Add(WaveApiResultError.InternalServerError, "A generic error has occurred on the server.");
            Add(WaveApiResultError.NotImplemented, "The server does not support the requested function.");
            Add(WaveApiResultError.BadGateway, "An intermediate proxy server received a bad response from another proxy or the origin server.");
            Add(WaveApiResultError.ServiceUnavailable, "The server is temporarily unavailable, usually due to high load or maintenance.");
            Add(WaveApiResultError.GatewayTimeout, "An intermediate proxy server timed out while waiting for a response from another proxy or the origin server.");
            Add(WaveApiResultError.HttpVersionNotSupported, "The requested HTTP version is not supported by the server.");
        }      
    }
}
