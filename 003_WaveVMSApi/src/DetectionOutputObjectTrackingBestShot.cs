/*
 * Holds flags, id, name and Scope45 entries carrying only an engine id; there is no support flag
 * or group id.
 */
namespace WaveVMSApi
{
    public class NxElmebexObjecttrackingBestshot
    {
        public string flags { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public Scope45[] scopes { get; set; }
    }

    public class Scope45
    {
        public string engineId { get; set; }
    }
}
