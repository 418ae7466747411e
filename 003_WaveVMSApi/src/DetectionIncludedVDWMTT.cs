/*
 * Carries flags, id, name and Scope20 entries; an unset scopes array is null, not empty.
 */
namespace WaveVMSApi
{
    public class NxDw_MttMOTION
    {
        public string flags { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public Scope20[] scopes { get; set; }
    }

    public class Scope20
    {
        public string engineId { get; set; }
    }
}
