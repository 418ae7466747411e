using System.Collections.Generic;

namespace LicensingManager
{
    public class ManageServerConfigure
    {
        public ManageServerConfigure()
        {
            // Hosts starts empty rather than null, though the public setter can still assign null.
            Hosts = new List<string>();
        }

        public List<string> Hosts { get; set; }
    }
}
