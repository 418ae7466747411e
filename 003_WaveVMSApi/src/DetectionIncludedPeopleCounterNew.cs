/*
 * Same three members as the previous counter record, but Scope16 is a distinct type from Scope15.
 */
namespace WaveVMSApi
{
    public class NxCounterNewtrack
    {
        public string id { get; set; }
        public string name { get; set; }
        public Scope16[] scopes { get; set; }
    }

    public class Scope16
    {
        public string engineId { get; set; }
    }
}
