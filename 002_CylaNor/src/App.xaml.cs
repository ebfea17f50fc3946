/*
 * Application class that calls Module_Main.doKillProcess both on normal exit and when the Windows
 * session ends, and offers helpers to bring the CylaNor window forward and to test for
 * administrator rights.
 */
using System;
using System.Windows;
using Tools;
using static Tools.Win32Tools;

namespace CylaNor
{
    public partial class App : Application
    {
      
        /// <summary>
        /// Restores the first window titled "CylaNor" whether or not it is minimized, then
        /// activates it.
        /// </summary>
        void BringWindowToFront()
        {
            // FindWindow with a null class name matches by title alone; if no such window exists
            // the handle is zero and the later calls receive that zero handle.
            IntPtr hWnd = Win32Tools.FindWindow(null, "CylaNor");
            Win32Tools.Windowplacement lpwndpl = default(Win32Tools.Windowplacement);
            Win32Tools.GetWindowPlacement(hWnd, ref lpwndpl);
            if (lpwndpl.showCmd == (uint)ShowWindowCommands.Minimized)
            {
                Win32Tools.ShowWindow(hWnd, (int)ShowWindowCommands.Restore);
            }
            Win32Tools.ShowWindow(hWnd, (int)ShowWindowCommands.Restore);
            Win32Tools.SetForegroundWindow(hWnd);
        }

        /// <summary>
        /// Reports whether the current Windows account is in the built-in Administrators role, and
        /// returns false if no identity is obtained.
        /// </summary>
        public static bool IsAdministrator()
        {
            System.Security.Principal.WindowsIdentity identity = System.Security.Principal.WindowsIdentity.GetCurrent();
            if (identity != null)
            {
                System.Security.Principal.WindowsPrincipal principal = new System.Security.Principal.WindowsPrincipal(identity);
                return principal.IsInRole(System.Security.Principal.WindowsBuiltInRole.Administrator);
            }
            else
                return false;
        }

        protected override void OnExit(ExitEventArgs e)
        {
          
            // Helper processes are ended before base.OnExit raises the Exit event.
            Module_Main.doKillProcess();
            base.OnExit(e);

        }

        /// <summary>
        /// Ends the helper processes and lets the logoff or shutdown go on.
        /// </summary>
        protected override void OnSessionEnding(SessionEndingCancelEventArgs args)
        {
            Module_Main.doKillProcess();
            base.OnSessionEnding(args);
        }
    }
}
