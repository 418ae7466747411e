/*
 * Holds only id, name and engine-id scopes, with no flags or support flag; scopes is null until
 * set.
 */
namespace WaveVMSApi
{
    public class NxBoschDetect_Any_Object
    {
        public string id { get; set; }
        public string name { get; set; }
        public Scope3[] scopes { get; set; }
    }

    public class Scope3
    {
        public string engineId { get; set; }
    }
}
