using System;
using System.Collections;
using System.ComponentModel;
using System.Configuration.Install;
using System.Diagnostics;
using System.Windows.Forms;

namespace InstallAddon
{
    [RunInstaller(true)]
    public class InstallAddon : Installer
    {
        public InstallAddon()
        {
            
        }

        protected override void OnAfterInstall(IDictionary savedState)
        {
            base.OnAfterInstall(savedState);

            try
            {
                var assemblyPath = Context.Parameters["assemblypath"];
                assemblyPath = assemblyPath.Substring(0, assemblyPath.LastIndexOf('\\') + 1) + "CylaNor.exe";
                var pro = new Process();
                pro.StartInfo.Verb = "runas";
                pro.StartInfo.FileName = assemblyPath;
                pro.StartInfo.CreateNoWindow = true;
                pro.Start();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }
    }
}
