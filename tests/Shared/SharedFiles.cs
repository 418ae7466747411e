using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace BackEnd.Tests
{
    /// <summary>
    /// Held by every test, of any test project, that touches the machine-wide files under
    /// CommonApplicationData (the shared settings, the licence store): one lock file, whose region
    /// lock the system frees when the process ends. Dispose puts the named files back as they were.
    /// </summary>
    sealed class SharedFiles : IDisposable
    {
        public static readonly string Folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Elmebex");
        public static readonly string Settings = Path.Combine(Folder, "S2Netbox", "ovidserviceconfig.xml");
        public static readonly string LicenceStore = Path.Combine(Folder, "licclientinfo.lic");
        public static readonly string LicenceServers = Path.Combine(Folder, "S2Netbox", "licserver.cfg");

        static readonly SemaphoreSlim inProcess = new SemaphoreSlim(1, 1);
        readonly FileStream lockFile;
        readonly Dictionary<string, byte[]> saved = new Dictionary<string, byte[]>();

        public SharedFiles(params string[] files)
        {
            inProcess.Wait();
            while (true)
            {
                lockFile = new FileStream(Path.Combine(Path.GetTempPath(), "backend-shared-files.lock"), FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
                try
                {
                    lockFile.Lock(0, 1);
                    break;
                }
                catch (IOException)
                {
                    lockFile.Dispose();
                    Thread.Sleep(200);
                }
            }
            foreach (string file in files)
            {
                saved[file] = File.Exists(file) ? File.ReadAllBytes(file) : null;
            }
        }

        public void Dispose()
        {
            foreach (KeyValuePair<string, byte[]> file in saved)
            {
                if (file.Value == null)
                {
                    File.Delete(file.Key);
                }
                else
                {
                    File.WriteAllBytes(file.Key, file.Value);
                }
            }
            lockFile.Dispose();
            inProcess.Release();
        }
    }
}
