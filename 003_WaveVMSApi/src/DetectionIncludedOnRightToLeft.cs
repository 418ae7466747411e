/*
 * Carries flags, id, name and Scope7 entries with an engine id; no members here validate or
 * populate any value.
 */
namespace WaveVMSApi
{
    public class NxBoschIVAIntrusionRight_To_Left
    {
        public string flags { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public Scope7[] scopes { get; set; }
    }

    public class Scope7
    {
        public string engineId { get; set; }
    }
}
