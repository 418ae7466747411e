namespace WaveVMSApi
{
    /// <summary>
    /// A preset's id and name, as PtzPreset_Preset holds them.
    /// </summary>
    public class PtzPresetInfo : PtzPreset_Preset
    {
    }
}
