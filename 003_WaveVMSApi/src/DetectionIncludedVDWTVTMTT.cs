/*
 * Carries flags, id, name and Scope28 entries; scopes is null until something assigns it.
 */
namespace WaveVMSApi
{
    public class NxDw_TvtMOTION
    {
        public string flags { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public Scope28[] scopes { get; set; }
    }

    public class Scope28
    {
        public string engineId { get; set; }
    }
}
