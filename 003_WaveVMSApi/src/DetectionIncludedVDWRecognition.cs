/*
 * Carries flags, id, name and Scope23 entries holding an engine id; callers must null-check scopes
 * before iterating.
 */
namespace WaveVMSApi
{
    public class NxDw_TvtAOIENTRY
    {
        public string flags { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public Scope23[] scopes { get; set; }
    }

    public class Scope23
    {
        public string engineId { get; set; }
    }
}
