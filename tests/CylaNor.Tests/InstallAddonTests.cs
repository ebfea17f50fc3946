using System.Collections;
using System.Configuration.Install;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using Xunit;

namespace CylaNor.Tests
{
    public class InstallAddonTests
    {
        /// <summary>
        /// The host hands the add-on the installed assembly's (Windows) path and calls
        /// OnAfterInstall; the add-on starts the CylaNor.exe of that folder. Here CylaNor.exe is a
        /// script that leaves a mark, since the real one needs WPF; MONO_IOMAP maps the "\".
        /// </summary>
        [Fact]
        public void AfterInstall_StartsCylaNorFromTheInstallFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "cylanor-install-" + Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            string mark = Path.Combine(folder, "started");
            File.WriteAllText(Path.Combine(folder, "CylaNor.exe"), "#!/bin/sh\necho started > '" + mark + "'\n");
            Process.Start("chmod", "+x \"" + Path.Combine(folder, "CylaNor.exe") + "\"").WaitForExit();

            InstallAddon.InstallAddon addon = new InstallAddon.InstallAddon { Context = new InstallContext() };
            addon.Context.Parameters["assemblypath"] = Path.Combine(folder, "InstallAddon.dll").Replace('/', '\\');
            typeof(Installer).GetMethod("OnAfterInstall", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(addon, new object[] { new Hashtable() });

            for (int i = 0; i < 100 && !File.Exists(mark); i++)
                Thread.Sleep(100);
            Assert.True(File.Exists(mark));
            Directory.Delete(folder, true);
        }
    }
}
