/*
 * Event severity levels Info, Warning and Error, after an undefined default of 0.
 */
namespace WaveVMSApi
{    
    public enum enumGetEventMetadataLevel
    {
        UndefinedEventLevel,
        InfoEventLevel,
        WarningEventLevel,
        ErrorEventLevel
    }
}
