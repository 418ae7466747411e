/*
 * Holds flags, id, name, a support flag and Scope37 entries with engine and group ids; scopes
 * stays null until assigned.
 */
namespace WaveVMSApi
{
    public class NxElmebexAudiodetection
    {
        public string flags { get; set; }
        public bool hasEverBeenSupported { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public Scope37[] scopes { get; set; }
    }

    public class Scope37
    {
        public string engineId { get; set; }
        public string groupId { get; set; }
    }
}
