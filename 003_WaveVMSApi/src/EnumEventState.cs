/*
 * Event states: inactive is 0 and so the default, then active 1, then undefined 2.
 */
namespace WaveVMSApi
{
    public enum EnumEventState
    {
        inactive,        
        active,
        undefined,
    }
}
