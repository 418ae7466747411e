/*
 * Same members as the previous record, without flags; Scope57 is distinct from Scope56 despite
 * matching properties.
 */
namespace WaveVMSApi
{
    public class NxElmebexTampering
    {
        public bool hasEverBeenSupported { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public Scope57[] scopes { get; set; }
    }

    public class Scope57
    {
        public string engineId { get; set; }
        public string groupId { get; set; }
    }
}
