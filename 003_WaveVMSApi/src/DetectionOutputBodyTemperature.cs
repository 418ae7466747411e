/*
 * Holds flags, id, name and Scope38 entries with engine and group ids, but has no support flag
 * member.
 */
namespace WaveVMSApi
{
    public class NxElmebexBodytemperaturedetection
    {
        public string flags { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public Scope38[] scopes { get; set; }
    }

    public class Scope38
    {
        public string engineId { get; set; }
        public string groupId { get; set; }
    }
}
