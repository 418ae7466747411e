/*
 * Result of an event rule call: it starts as success (Error 0, "OK"), and its response carries
 * only the rule's id.
 */
namespace WaveVMSApi
{
    public class EventRulesResult : IWaveResult
    {
        public EventRulesResult()
        {
            this.Error = 0;
            this.ErrorMessage = "OK";
        }

        public int Error { get; set; }
        public string ErrorMessage { get; set; }

        public string Server { get; set; }
        public EventRuleIdParam Response { get; set; }

    }

    public class EventRuleIdParam
    {
        public string id { get; set; }
    }
}
