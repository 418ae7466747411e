/*
 * Data holder for a license summary: its creation time, last update time and list of license check
 * entries.
 */
using System;
using System.Collections.Generic;

namespace LicenseClientCS
{
    public class LicenseClientResource
    {
        public DateTime Created { get; set; }

        public DateTime LastUpdate { get; set; }

        public List<LicenseWebAPI.Controllers.Models.LicenseCheckInfo> Licenses { get; set; }
    }


}
