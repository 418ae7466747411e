namespace WaveVMSApi
{
    /// <summary>
    /// A system setting as read back; no member is read.
    /// </summary>
    public class GetReadSystemSettingResponse
    {
    }
}
