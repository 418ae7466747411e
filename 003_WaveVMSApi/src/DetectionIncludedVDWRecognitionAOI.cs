/*
 * Holds flags, id, name and Scope24 entries; Scope24 cannot replace Scope23 even though their only
 * property matches.
 */
namespace WaveVMSApi
{
    public class NxDw_TvtAOILEAVE
    {
        public string flags { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public Scope24[] scopes { get; set; }
    }

    public class Scope24
    {
        public string engineId { get; set; }
    }
}
