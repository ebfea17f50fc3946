/*
 * Entry point that updates the local machine's trusted root certificates, prepares working folders
 * and enforces a single running instance before starting the WPF app. Main first removes and adds
 * root certificates, then creates the install, ovpn and temp folders, then counts processes with
 * the same product name. If another one exists, it brings that instance's CylaNor windows forward
 * and returns without building any UI. Otherwise it calls Module_Main.DisConnectVPN, builds App
 * and MainWindow, passes the command-line arguments to MainWindow.HandleParameter and runs the
 * message loop.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.ExceptionServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Permissions;
using System.Windows;
using System.Windows.Forms;
using Tools;
using static Tools.Win32Tools;
using Application = System.Windows.Application;

namespace CylaNor
{
    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            // Both certificate steps write to the LocalMachine store and run before any other
            // startup work, removal first.
            CARemove();
            CAInstall();

            // Folders are relative to the executable's directory; existing ones are left as they
            // are, and CreateDirectory also creates any missing parent.
            string[] dirs = { System.Windows.Forms.Application.StartupPath + "\\install", System.Windows.Forms.Application.StartupPath + "\\ovpn32", System.Windows.Forms.Application.StartupPath + "\\ovpn64", System.Windows.Forms.Application.StartupPath + "\\temp", System.Windows.Forms.Application.StartupPath + "\\temp\\wg32", System.Windows.Forms.Application.StartupPath + "\\temp\\wg64" };
            foreach (string s in dirs)
            {
                DirectoryInfo di = new DirectoryInfo(s);
                if (!di.Exists)
                {
                    Directory.CreateDirectory(s);
                }
            }

            // The count includes this process, so more than one match means another instance is
            // already running.
            Process[] localByName = Process.GetProcessesByName(System.Windows.Forms.Application.ProductName);

            if (localByName.Length > 1)
            {
                List<IntPtr> list = new List<IntPtr>();
                // Walks top-level windows in z-order from the desktop's "Program Manager" window,
                // collecting every window titled "CylaNor".
                for (IntPtr nextWindow = Win32Tools.GetWindow(Win32Tools.FindWindowByCaption(IntPtr.Zero, "Program Manager"), 0U); nextWindow != IntPtr.Zero; nextWindow = Win32Tools.GetWindow(nextWindow, 2U))
                {
                    if (Win32Tools.GetWindowCaption(nextWindow) == "CylaNor")
                    {
                        list.Add(nextWindow);
                    }
                }

                foreach (IntPtr handle in list)
                {
                    // Visible windows get message 999, a normal show, SW_SHOW (5) and focus;
                    // minimized ones are shown and focused first and then sent the message; hidden
                    // ones are cycled through hide, normal, show and restore before focusing.
                    if (Win32Tools.IsWindowVisible(handle) > 0)
                    {
                        Win32Tools.SendMessage(handle, 999U, (IntPtr)181818, (IntPtr)181818);
                        Win32Tools.ShowWindow(handle, (int)ShowWindowCommands.Normal);
                        Win32Tools.SetForegroundWindow(handle);
                        Win32Tools.ShowWindow(handle, 5);
                        Win32Tools.SetForegroundWindow(handle);
                    }
                    else if (Win32Tools.IsIconic(handle))
                    {
                        Win32Tools.ShowWindow(handle, 5);
                        Win32Tools.SetForegroundWindow(handle);
                        Win32Tools.SendMessage(handle, 999U, (IntPtr)181818, (IntPtr)181818);
                    }
                    else
                    {
                        Win32Tools.SetForegroundWindow(handle);
                        Win32Tools.ShowWindow(handle, (int)ShowWindowCommands.Hide);
                        Win32Tools.ShowWindow(handle, (int)ShowWindowCommands.Normal);
                        Win32Tools.ShowWindow(handle, 5);
                        Win32Tools.ShowWindow(handle, (int)ShowWindowCommands.Restore);
                        Win32Tools.SetForegroundWindow(handle);
                    }
                }

                // The null-conditional guards the case where no Application exists yet; returning
                // from Main ends this instance before App is built.
                Application.Current?.Shutdown();
                return;
            }
            Module_Main.DisConnectVPN(null, "CylaNor");

            App app = new App();
            app.InitializeComponent();

            MainWindow mainWindow = new MainWindow();

            // Arguments are handled after MainWindow is constructed and before Run shows it.
            MainWindow.HandleParameter(args);

            // Run shows mainWindow and blocks until the application shuts down.
            app.Run(mainWindow);
        }

        /// <summary>
        /// Removes from the LocalMachine Root store each certificate matching issuer name "DST Root
        /// CA X3"; passing false for validOnly includes expired matches. Only
        /// CryptographicException is caught and written to the console, so other failures propagate
        /// to Main.
        /// </summary>
        private static void CARemove()
        {
            try
            {
                X509Store store = new X509Store(StoreName.Root, StoreLocation.LocalMachine);
                // Asserts code-access permission to open certificate stores before Open is called.
                new StorePermission(PermissionState.Unrestricted)
                {
                    Flags = StorePermissionFlags.OpenStore
                }.Assert();
                store.Open(OpenFlags.ReadWrite | OpenFlags.MaxAllowed);
                X509Certificate2Enumerator enumerator = store.Certificates.Find(X509FindType.FindByIssuerName, "DST Root CA X3", false).GetEnumerator();
                while (enumerator.MoveNext())
                {
                    X509Certificate2 current = enumerator.Current;
                    store.Remove(current);
                }
                store.Close();
            }
            catch (CryptographicException ex)
            {
                Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// Adds the "ISRG Root X1.cer" file from the executable's folder to the LocalMachine Root
        /// store; any failure, such as a missing file or lacking rights, is caught and ignored.
        /// </summary>
        private static void CAInstall()
        {
            try
            {
                X509Store store = new X509Store(StoreName.Root, StoreLocation.LocalMachine);
                store.Open(OpenFlags.ReadWrite);
                //root cert 설치
                string cerfile = Path.Combine(System.Windows.Forms.Application.StartupPath, "ISRG Root X1.cer");
                store.Add(new X509Certificate2(cerfile));
                store.Close();
            }
            catch(Exception)
            { 
            }
        }

  
    }
}
