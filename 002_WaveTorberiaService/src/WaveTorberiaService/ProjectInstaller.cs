/*
 * Installer picked up by install tools such as InstallUtil through RunInstaller; before
 * installing, it removes any service already registered under ServiceControl.ServiceName.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ServiceProcess;
using System.IO;
using System.Security.Principal;
using System.ComponentModel;
using System.Configuration.Install;


namespace WaveTorberiaService
{
    [RunInstaller(true)]
    //루트인스톨러
    public partial class ProjectInstaller : Installer
    {
        public ProjectInstaller()
        {
            InitializeComponent();
        }

        /// <summary>
        /// When the service exists, its stop routine and then ServiceUninstall4 are called on
        /// WaveTorberiaService.exe in the folder of the assembly being installed; base.Install then
        /// performs the registration.
        /// </summary>
        public override void Install(IDictionary stateSaver)
        {
            if (ServiceControl.ServiceExists(ServiceControl.ServiceName))
            {
                DebugLog("ServiceExists:WaveTorberiaService Yes");
                ServiceControl.StopService3(ServiceControl.ServiceName);
                ServiceControl.ServiceUninstall4(Path.GetDirectoryName(Context.Parameters["assemblypath"]) + "\\WaveTorberiaService.exe");
            }
            else
            {
                DebugLog("ServiceExists:WaveTorberiaService No");
            }
            base.Install(stateSaver);
        }
        /// <summary>
        /// Appends one line, prefixed with the current local time in brackets, to ovidinstall.log
        /// in the local application data folder.
        /// </summary>
        private void DebugLog(string txt)
        {
            using (StreamWriter w = File.AppendText(Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData) + "\\ovidinstall.log"))
            {
                w.WriteLine("[" + DateTime.Now.ToString() + "]" + txt);
            }
        }
    }
}
