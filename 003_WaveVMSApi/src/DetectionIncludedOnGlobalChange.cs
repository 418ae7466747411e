/*
 * Holds flags, id, name and scopes that carry only an engine id; an unset scopes array stays null.
 */
namespace WaveVMSApi
{
    public class NxBoschGlobalchange
    {
        public string flags { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public Scope4[] scopes { get; set; }
    }

    public class Scope4
    {
        public string engineId { get; set; }
    }
}
