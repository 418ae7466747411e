using System;
using System.Linq;

namespace LicenseClientCS.Local
{
    /// <summary>
    /// Mixes codes of several kinds: 0–20 follow the order of WebExceptionStatus, 1xx–5xx are HTTP
    /// status codes, and the higher numbers are license-server codes.
    /// </summary>
    public enum EmumLicenseError
    {
        /// <summary>
        /// Any failure that is neither a WebException nor a timeout; negative, so it matches none
        /// of the codes below.
        /// </summary>
        UnknownServerError = -1,

        Success = 0,
        NameResolutionFailure = 1,
        ConnectFailure = 2,
        ReceiveFailure = 3,
        SendFailure = 4,
        PipelineFailure = 5,
        RequestCanceled = 6,
        ProtocolError = 7,
        ConnectionClosed = 8,
        TrustFailure = 9,
        SecureChannelFailure = 10,
        ServerProtocolViolation = 11,
        KeepAliveFailure = 12,
        Pending = 13,
        Timeout = 14,
        ProxyNameResolutionFailure = 15,
        UnknownError = 16,
        MessageLengthLimitExceeded = 17,
        CacheEntryNotFound = 18,
        RequestProhibitedByCachePolicy = 19,
        RequestProhibitedByProxy = 20,

        /// <summary>
        /// not verified
        /// </summary>
        Continue = 100,
        SwitchingProtocols = 101,

        TheInputStringIsNotValid = 112,//License string is not valid

        PayloadRequired = 151,

        LicenseCanBeOfUsageBasedOrConcurrencyBasedOnly = 167,

        /// <summary>
        /// Ok and TheClientRequestHasSucceeded share 200, so Enum.ToString on 200 may give either
        /// name.
        /// </summary>
        Ok = 200,
        TheClientRequestHasSucceeded = 200,
        Created = 201,
        Accepted = 202,
        NonauthoritativeInformation = 203,
        NoContent = 204,
        //The server has fulfilled the request but does not need to return an entity-body, and might want to return updated metainformation.
        //  Seen as normal success.
        ResetContent = 205,
        //also Returned by the Static File Handler to indicate an HTTP Range response to a Content-Range request.
        PartialContent = 206,

        MovedPermanently = 301,
        ObjecteMoved = 302,

        //A conditional GET operation found that the resource was available and not modified.
        NotModified = 304,
        TemporaryRedirect = 307,

        BadRequest = 400,
        AccessDenied = 401,
        Forbidden = 403,
        NotFound = 404,
        MethodNotAllowed = 405,
        NotAcceptable = 406,
        RequestTimedOut = 408,
        PreconditionFailed = 412,

        //The server is refusing to service the request because the Request-URI is longer than the server is willing to interpret.
        MultipleEnforcements = 414,

        InternalServerError = 500,

        //The server does not support the functionality required to fulfill the request.
        HeaderValuesSpecifyAConfigurationThatIsNotImplemented = 501,
        //Not supported in all the HTTP handlers; the exceptions that are supported are the Static File Handler and any proxy request to a FastCGI host.
        //  The server was acting as a gateway or proxy and received an invalid response from the upstream server.
        BadGatewayProxy = 502,
        ServiceUnavailable = 503,
        //The server was acting as a gateway or proxy and did not receive a timely response from the upstream server.
        //  Not supported in all the HTTP handlers; the exceptions that are supported are the Static File Handler and any proxy request to a FastCGI host.
        GatewayTimeout = 504,
        //The server does not support, or refuses to support, the HTTP protocol version that was used in the request message.
        HttpVersionNotSupported = 505,

        /// <summary>
        /// Codes from 600 up are license-server errors; keep their values, since they are matched
        /// by number.
        /// </summary>
        EnterRequestOrLicenseString = 623,

        NotAuthorized = 625,

        ActivationIsNotAllowed = 626,

        StartDateIsInFuture = 627,

        SubscriptionRoleHasExpired = 628,

        AllowedValue = 629,

        GiveAllLineItemForActivation = 638,

        NoProductAvailable = 642,

        NoFeatureAvailable = 643,

        /// <summary>
        /// request code is not valid
        /// </summary>
        TheRequestCodeIsNotValid = 645,

        OnlyOneValidLicenseString = 651,

        PeriodHasYetToStart = 656,

        PeriodHasExpired = 657,

        Error_669 = 669,

        ActivationNotArrowed = 670,

        ActivationCannotBeCompleted = 671,

        InTheDraftStage = 672,

        Error_673 = 673,

        Error_674 = 674,

        CouldNotFindTheActivationDetails = 683,

        TheLicenseKeyDoesNotExist = 685,

        // The device is moved to another tenant
        InvalidActivationState = 719,

        TheLicenseRoleAlreadyExists = 857,

        SpecifyValidActivationCode = 1143,

    }
}
