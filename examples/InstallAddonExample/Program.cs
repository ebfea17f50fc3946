using System.Collections;
using System.Configuration.Install;
using System.Reflection;

namespace InstallAddonExample
{
    /// <summary>
    /// Does the installer host's part for the add-on: hands it the installed assembly's path
    /// (a Windows path, as the host gives it) and calls Install, then OnAfterInstall, as Mono's
    /// installutil does. Usage: InstallAddonExample.exe [path of the installed InstallAddon.dll]
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            string assemblyPath = args.Length > 0 ? args[0] : typeof(InstallAddon.InstallAddon).Assembly.Location;
            InstallAddon.InstallAddon addon = new InstallAddon.InstallAddon { Context = new InstallContext() };
            addon.Context.Parameters["assemblypath"] = assemblyPath.Replace('/', '\\');

            addon.Install(new Hashtable());
            typeof(Installer).GetMethod("OnAfterInstall", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(addon, new object[] { new Hashtable() });
        }
    }
}
