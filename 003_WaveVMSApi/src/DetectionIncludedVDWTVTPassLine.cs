/*
 * Carries flags, id, name and Scope29 entries with one engine id; an unset scopes array is null
 * rather than empty.
 */
namespace WaveVMSApi
{
    public class NxDw_TvtPASSLINECOUNT
    {
        public string flags { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public Scope29[] scopes { get; set; }
    }

    public class Scope29
    {
        public string engineId { get; set; }
    }
}
