/*
 * Holds flags, id, name and Scope10 entries with an engine id; Scope10 cannot stand in for another
 * scope class.
 */
namespace WaveVMSApi
{
    public class NxBoschIVATrafficincidentsSlow_Vehicle
    {
        public string flags { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public Scope10[] scopes { get; set; }
    }

    public class Scope10
    {
        public string engineId { get; set; }
    }
}
