/*
 * Holds only id, name and Scope15 entries, with no flags; scopes is null until set.
 */
namespace WaveVMSApi
{
    public class NxCounterCount
    {
        public string id { get; set; }
        public string name { get; set; }
        public Scope15[] scopes { get; set; }
    }

    public class Scope15
    {
        public string engineId { get; set; }
    }
}
