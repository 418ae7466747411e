using System.Linq;
using LicenseWebAPI.Controllers.Models;
using LicenseWebAPI.Local;

namespace LicenseClientCS
{
    static class LicenseController
    {
        /// <summary>
        /// One product's licences from the licence file, with its trial start and expired count.
        /// </summary>
        public static LicenseEntireResource GetLicenses(string productCode)
        {
            LicenseClientFile licenseFile = LicenseClientFile.GetInstance();
            LicenseEntireResource resource = new LicenseEntireResource() { Created = licenseFile.Created };
            resource.Licenses.AddRange(licenseFile.Where(x => x.ProductCode == productCode));
            resource.Expired = resource.Licenses.Count(x => x.LicenseStatus == LicenseClientStatus.Expired.ToString());
            return resource;
        }
    }
}
