namespace LicenseWebAPI
{
    /// <summary>
    /// Error of a licence server reply; a reply without an error carries 0.
    /// </summary>
    public enum LicenseWebAPIError
    {
        LW_ERROR_NONE = 0,
    }
}
