/*
 * Wraps one server info reply in the shared IWaveResult shape, starting with Error 0 and
 * ErrorMessage "OK". Response carries the server's identity, network, cloud and version details.
 * Operating system details and the transaction log position sit in two small nested classes.
 */
using System;

namespace WaveVMSApi
{
    public class GetReadServerInfoResult : IWaveResult
    {
        public GetReadServerInfoResult()
        {
            Error = 0;
            ErrorMessage = "OK";
        }

        public Int32 Error { get; set; }
        public String ErrorMessage { get; set; }
        public String Server { get; set; }
        public GetReadServerInfoResponse Response { get; set; }
    }

    public class GetReadServerInfoResponse
    {
        public String brand { get; set; }
        public String certificatePem { get; set; }
        public String cloudHost { get; set; }
        public String cloudOwnerId { get; set; }
        public String cloudSystemId { get; set; }
        public String customization { get; set; }
        public Boolean ecDbReadOnly { get; set; }
        public String hwPlatform { get; set; }
        public String id { get; set; }
        public String localSystemId { get; set; }
        public String name { get; set; }
        public ReadServerInfoOsinfo osInfo { get; set; }
        public Int32 port { get; set; }
        public Int32 protoVersion { get; set; }
        public String realm { get; set; }
        /// <summary>
        /// An array, so a server with several addresses lists each one.
        /// </summary>
        public String[] remoteAddresses { get; set; }
        public String runtimeId { get; set; }
        public String serverFlags { get; set; }
        public Boolean sslAllowed { get; set; }
        /// <summary>
        /// Millisecond values are Int64 because a millisecond count exceeds the Int32 maximum of
        /// 2,147,483,647 after about 24.8 days.
        /// </summary>
        public Int64 synchronizedTimeMs { get; set; }
        public Int64 systemIdentityTimeMs { get; set; }
        public String systemName { get; set; }
        public ReadServerInfoTransactionlogtime transactionLogTime { get; set; }
        public String type { get; set; }
        public String version { get; set; }
    }

    public class ReadServerInfoOsinfo
    {
        public String platform { get; set; }
        public String variantVersion { get; set; }
        public String variant { get; set; }
    }
    
    public class ReadServerInfoTransactionlogtime
    {
        /// <summary>
        /// sequence is text while ticksMs is Int64, so the two parts of the log time are read
        /// separately.
        /// </summary>
        public String sequence { get; set; }
        public Int64 ticksMs { get; set; }
    }

}
