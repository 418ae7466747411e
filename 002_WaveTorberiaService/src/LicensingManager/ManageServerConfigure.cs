/*
 * Holds a list of host strings, which the constructor creates empty so that Hosts starts non-null.
 */
using System.Collections.Generic;

namespace LicensingManager
{
    public class ManageServerConfigure
    {
        public ManageServerConfigure()
        {
            Hosts = new List<string>();
        }

        public List<string> Hosts { get; set; }
    }
}
