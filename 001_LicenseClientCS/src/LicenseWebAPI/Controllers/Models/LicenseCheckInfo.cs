using System;
using System.Collections.Generic;

namespace LicenseWebAPI.Controllers.Models
{
    /// <summary>
    /// One licence row of the licence server's check reply, kept in the shared licence file.
    /// LicenseStatus holds a LicenseClientStatus name, such as "Activated" or "Expired".
    /// </summary>
    public class LicenseCheckInfo
    {
        public string ProductCode { get; set; }
        public string LicenseStatus { get; set; }
        public string LicenseKey { get; set; }
        public string ExpireDate { get; set; }
    }

    public class LicenseFileInfo
    {
    }

    /// <summary>
    /// One product's licence summary: the trial start, its licences and how many of them expired.
    /// </summary>
    public class LicenseEntireResource
    {
        public DateTime Created { get; set; }
        public List<LicenseCheckInfo> Licenses { get; set; } = new List<LicenseCheckInfo>();
        public int Expired { get; set; }
    }
}
