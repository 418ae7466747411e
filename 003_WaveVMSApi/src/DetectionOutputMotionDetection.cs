/*
 * Carries flags, id, name and a support flag; its Scope44 entries hold only an engine id, without
 * the group id the neighbouring scopes carry.
 */
namespace WaveVMSApi
{
    public class NxElmebexMotiondetection
    {
        public string flags { get; set; }
        public bool hasEverBeenSupported { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public Scope44[] scopes { get; set; }
    }

    public class Scope44
    {
        public string engineId { get; set; }
    }
}
