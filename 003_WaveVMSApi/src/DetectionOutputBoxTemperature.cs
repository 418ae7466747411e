/*
 * Same shape as the previous temperature record; Scope39 is its own type and cannot be assigned
 * from Scope38 arrays.
 */
namespace WaveVMSApi
{
    public class NxElmebexBoxtemperaturedetection
    {
        public string flags { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public Scope39[] scopes { get; set; }
    }

    public class Scope39
    {
        public string engineId { get; set; }
        public string groupId { get; set; }
    }
}
