/*
 * Same shape as the previous record minus flags; Scope2 is its own type, so its arrays cannot be
 * assigned from other scope classes.
 */
namespace WaveVMSApi
{
    public class NxAxisF83daede7Fae6A512E9069017Dadfd62
    {
        public bool hasEverBeenSupported { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public Scope2[] scopes { get; set; }
    }

    public class Scope2
    {
        public string engineId { get; set; }
    }
}
