/*
 * Turns the licence server's numeric error codes into readable text. The constructor fills one
 * dictionary keyed by EmumLicenseError, and each entry pairs the value with its description.
 * Message looks a plain int up in that dictionary. Callers reach the table through GetInstance,
 * which builds it on first use and then returns the same object.
 */
using System.Collections.Generic;

namespace LicenseClientCS.Local
{
    /// <summary>
    /// The text of one licence error.
    /// </summary>
    public class LicenseErrorDescription
    {
        /// <summary>
        /// Repeats the dictionary key, so a description passed around on its own still tells which
        /// error it belongs to.
        /// </summary>
        public EmumLicenseError Error { get; set; }
        public string Description { get; set; }
    }

    /// <summary>
    /// Maps each EmumLicenseError value to a readable description (Ok stands for both names of 200).
    /// </summary>
    public class LicenseErrorHelper : Dictionary<EmumLicenseError, LicenseErrorDescription>
    {
        /// <summary>
        /// Null until the first GetInstance call. From then on, every GetInstance caller shares
        /// this object, although the public constructor can still build separate copies.
        /// </summary>
        private static LicenseErrorHelper _Instance;

        public static LicenseErrorHelper GetInstance()
        {
            // The 77 Add calls in the constructor run only the first time a message is needed, not
            // at load time.
            if (_Instance == null)
            {
                _Instance = new LicenseErrorHelper();
            }
            return _Instance;
        }

        /// <summary>
        /// The description of an error number; a number without an entry gives its enum name or
        /// the number itself.
        /// </summary>
        public string Message(int code)
        {
            // Out-parameter of TryGetValue; it stays null when the lookup fails.
            LicenseErrorDescription description;
            // The int is cast without any range check, so every number is accepted. A number with
            // no entry goes on to the fallback below.
            if (TryGetValue((EmumLicenseError)code, out description))
            {
                // Returns the stored text as it is, with no formatting or code prefix.
                return description.Description;
            }
            // Enum.ToString gives the member name when the number has one and its decimal digits
            // otherwise. A code with no entry still gets some text, and the result is never null.
            return ((EmumLicenseError)code).ToString();
        }

        /// <summary>
        /// Shorthand overload that builds the description record and passes it to the inherited
        /// Dictionary.Add. That call throws ArgumentException on a key already present. Two enum
        /// names with the same number are one key, so only one of them may be added, which is why
        /// only Ok stands for 200.
        /// </summary>
        private void Add(EmumLicenseError error, string description)
        {
            Add(error, new LicenseErrorDescription() { Error = error, Description = description });
        }

        /// <summary>
        /// Fills the table in three blocks: transport failures, HTTP-style statuses, then
        /// licence-server rules. Lookups by key do not depend on the order of the calls, but a
        /// repeated key anywhere makes the constructor throw.
        /// </summary>
        public LicenseErrorHelper()
        {
            Add(EmumLicenseError.UnknownServerError, "An unexpected error occurred while talking to the licence server.");
            // Success gets its own text, so Message returns a sentence for it rather than the bare
            // member name.
            Add(EmumLicenseError.Success, "No error.");
            Add(EmumLicenseError.NameResolutionFailure, "The licence server's host name could not be resolved.");
            Add(EmumLicenseError.ConnectFailure, "The licence server could not be reached.");
            Add(EmumLicenseError.ReceiveFailure, "The licence server's reply was not received in full.");
            Add(EmumLicenseError.SendFailure, "The request could not be sent to the licence server in full.");
            Add(EmumLicenseError.PipelineFailure, "The connection closed before the pipelined reply arrived.");
            Add(EmumLicenseError.RequestCanceled, "The request was cancelled.");
            Add(EmumLicenseError.ProtocolError, "The licence server answered with an HTTP error.");
            Add(EmumLicenseError.ConnectionClosed, "The connection closed early.");
            Add(EmumLicenseError.TrustFailure, "The licence server's certificate is not trusted.");
            Add(EmumLicenseError.SecureChannelFailure, "The secure connection to the licence server failed.");
            Add(EmumLicenseError.ServerProtocolViolation, "The licence server's reply is not valid HTTP.");
            Add(EmumLicenseError.KeepAliveFailure, "The kept-alive connection closed unexpectedly.");
            Add(EmumLicenseError.Pending, "A request is still pending.");
            Add(EmumLicenseError.Timeout, "The licence server did not answer in time.");
            Add(EmumLicenseError.ProxyNameResolutionFailure, "The proxy's host name could not be resolved.");
            Add(EmumLicenseError.UnknownError, "An unknown error occurred.");
            Add(EmumLicenseError.MessageLengthLimitExceeded, "A message exceeded the size limit.");
            Add(EmumLicenseError.CacheEntryNotFound, "The cache entry was not found.");
            Add(EmumLicenseError.RequestProhibitedByCachePolicy, "The cache policy does not allow the request.");
            Add(EmumLicenseError.RequestProhibitedByProxy, "The proxy does not allow the request.");

            Add(EmumLicenseError.Continue, "Continue.");
            Add(EmumLicenseError.SwitchingProtocols, "Switching protocols.");
            Add(EmumLicenseError.TheInputStringIsNotValid, "The licence string is not valid.");
            Add(EmumLicenseError.PayloadRequired, "The request needs a body.");
            Add(EmumLicenseError.LicenseCanBeOfUsageBasedOrConcurrencyBasedOnly, "A licence can be usage based or concurrency based only.");
            Add(EmumLicenseError.Ok, "The request succeeded.");
            Add(EmumLicenseError.Created, "Created.");
            Add(EmumLicenseError.Accepted, "Accepted.");
            Add(EmumLicenseError.NonauthoritativeInformation, "Non-authoritative information.");
            Add(EmumLicenseError.NoContent, "No content.");
            Add(EmumLicenseError.ResetContent, "Reset content.");
            Add(EmumLicenseError.PartialContent, "Partial content.");
            Add(EmumLicenseError.MovedPermanently, "Moved permanently.");
            Add(EmumLicenseError.ObjecteMoved, "The object moved.");
            Add(EmumLicenseError.NotModified, "Not modified.");
            Add(EmumLicenseError.TemporaryRedirect, "Temporary redirect.");
            Add(EmumLicenseError.BadRequest, "Bad request.");
            Add(EmumLicenseError.AccessDenied, "Access denied.");
            Add(EmumLicenseError.Forbidden, "Forbidden.");
            Add(EmumLicenseError.NotFound, "Not found.");
            Add(EmumLicenseError.MethodNotAllowed, "Method not allowed.");
            Add(EmumLicenseError.NotAcceptable, "Not acceptable.");
            Add(EmumLicenseError.RequestTimedOut, "The request timed out.");
            Add(EmumLicenseError.PreconditionFailed, "Precondition failed.");
            Add(EmumLicenseError.MultipleEnforcements, "The request URI is too long.");
            Add(EmumLicenseError.InternalServerError, "The licence server had an internal error.");
            Add(EmumLicenseError.HeaderValuesSpecifyAConfigurationThatIsNotImplemented, "The header values specify a configuration that is not implemented.");
            Add(EmumLicenseError.BadGatewayProxy, "Bad gateway.");
            Add(EmumLicenseError.ServiceUnavailable, "The licence service is unavailable.");
            Add(EmumLicenseError.GatewayTimeout, "Gateway timeout.");
            Add(EmumLicenseError.HttpVersionNotSupported, "HTTP version not supported.");

            // Codes specific to the licence server's activation and licence rules. The numbered
            // Error_ members have no better wording, so their text just carries the number shown
            // in their name.
            Add(EmumLicenseError.EnterRequestOrLicenseString, "Enter a request or licence string.");
            Add(EmumLicenseError.NotAuthorized, "Not authorized.");
            Add(EmumLicenseError.ActivationIsNotAllowed, "Activation is not allowed.");
            Add(EmumLicenseError.StartDateIsInFuture, "The start date is in the future.");
            Add(EmumLicenseError.SubscriptionRoleHasExpired, "The subscription has expired.");
            Add(EmumLicenseError.AllowedValue, "The value is not allowed.");
            Add(EmumLicenseError.GiveAllLineItemForActivation, "Give every line item for activation.");
            Add(EmumLicenseError.NoProductAvailable, "No product is available.");
            Add(EmumLicenseError.NoFeatureAvailable, "No feature is available.");
            Add(EmumLicenseError.TheRequestCodeIsNotValid, "The request code is not valid.");
            Add(EmumLicenseError.OnlyOneValidLicenseString, "Only one valid licence string is allowed.");
            Add(EmumLicenseError.PeriodHasYetToStart, "The licence period has yet to start.");
            Add(EmumLicenseError.PeriodHasExpired, "The licence period has expired.");
            Add(EmumLicenseError.Error_669, "Licence server error 669.");
            Add(EmumLicenseError.ActivationNotArrowed, "Activation is not allowed.");
            Add(EmumLicenseError.ActivationCannotBeCompleted, "The activation cannot be completed.");
            Add(EmumLicenseError.InTheDraftStage, "The licence is in the draft stage.");
            Add(EmumLicenseError.Error_673, "Licence server error 673.");
            Add(EmumLicenseError.Error_674, "Licence server error 674.");
            Add(EmumLicenseError.CouldNotFindTheActivationDetails, "The activation details could not be found.");
            Add(EmumLicenseError.TheLicenseKeyDoesNotExist, "The licence key does not exist.");
            Add(EmumLicenseError.InvalidActivationState, "The activation state is not valid.");
            Add(EmumLicenseError.TheLicenseRoleAlreadyExists, "The licence already exists.");
            Add(EmumLicenseError.SpecifyValidActivationCode, "Specify a valid activation code.");
        }
    }
}
