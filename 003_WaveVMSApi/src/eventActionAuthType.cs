/*
 * Authentication kinds for an event action; authBasicAndDigest, value 0, is the only one.
 */
using Newtonsoft.Json;

namespace WaveVMSApi
{
    
    public enum eventActionAuthType
    {
        authBasicAndDigest
    };
}
