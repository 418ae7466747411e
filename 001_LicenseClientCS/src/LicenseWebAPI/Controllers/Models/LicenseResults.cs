using System;
using System.Collections.Generic;

namespace LicenseWebAPI.Controllers.Models
{
    /// <summary>
    /// A reply of the licence server. Error is 0 on success, else an EmumLicenseError number; the
    /// replies below carry more fields, or none.
    /// </summary>
    public class LicenseResult : IResult
    {
        public int Error { get; set; }
        public string ErrorMessage { get; set; }
    }

    public class GetNonceResult : LicenseResult
    {
        public string ClientId { get; set; }
        public string ClientSecret { get; set; }
    }

    public class LicenseCheckInfoResult : LicenseResult
    {
        public DateTime Created { get; set; }
        public List<LicenseCheckInfo> Licenses { get; set; } = new List<LicenseCheckInfo>();
    }

    public class LicenseEntireResourceResult : LicenseResult
    {
        public LicenseEntireResource Resource { get; set; }
    }

    public class LicenseProductResult : LicenseResult
    {
    }

    public class LicenseCreateResult : LicenseResult
    {
    }

    public class LicenseActiveResult : LicenseResult
    {
    }

    public class LicenseInfoGetResult : LicenseResult
    {
    }

    /// <summary>
    /// Bodies posted to the licence server.
    /// </summary>
    public class LicenseCreateRequest
    {
        public string ProductName { get; set; }
    }

    public class LicenseActiveRequest
    {
    }

    public class LicenseRemoveRequest
    {
        public string LicenseKey { get; set; }
        public string RequestCode { get; set; }
        public string ActivationCode { get; set; }
    }
}
