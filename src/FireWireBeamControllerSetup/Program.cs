/*
 * Installs camera drivers and a control application by running MSI packages found in the
 * executable's own folder. Main hides its console window and picks the driver packages for the
 * detected architecture. It then queues the application package after them and runs each through
 * msiexec in turn, stopping at the first failure.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System;
using Microsoft.Win32;
using System.Runtime.InteropServices;

namespace FireWireBeamProInstall
{
    class Program
    {
        [DllImport("user32.dll")]
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32.dll")]
        static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        /// <summary>
        /// Returns on the first string value under the first processor's registry key, true when it
        /// contains "x86". With no string values it returns false, so the 64-bit packages are used.
        /// </summary>
        static bool Is32BitOS()
        {
            RegistryKey processorKey = Registry.LocalMachine.OpenSubKey(@"Hardware\Description\System\CentralProcessor\0", false);

            foreach (var name in processorKey.GetValueNames())
            {
                var value = processorKey.GetValue(name) as string;
                if (value != null)
                    return value.Contains("x86");
            }
            return false;
        }

        static void Main(string[] args)
        {
            // Set the console title so we can find it
            string ConsoleTitleString = "FireWire BeamPro Install";
            Console.Title = ConsoleTitleString;
            // The window is found by the title just set, so both must use the same string.
            IntPtr ConsoleWindowHandle = FindWindow(null, ConsoleTitleString);
            if (ConsoleWindowHandle != IntPtr.Zero)
            {
                // 0 is SW_HIDE, so the console stays hidden while the installers run.
                ShowWindow(ConsoleWindowHandle, 0);
            }

            string path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            // Driver packages are added before the application package, so the drivers install
            // first.
            List<string> files = new List<string> { };
            string cmd_line;
            // Install the necessary Pylon drivers
            if (Is32BitOS())
            {
                files.AddRange(Directory.GetFiles(path, "*x86*.msi"));
                cmd_line = "/qb ADDLOCAL=SetPYLON_GENICAM_ROOT,Pylon1394BusDriver,Pylon1394CameraDriver,SetPATH";
            }
            else
            {
                files.AddRange(Directory.GetFiles(path, "*x64*.msi"));
                cmd_line = "/qb ADDLOCAL=SetPylonGenICamRootx64,Pylon1394BusDriverx64,Pylon1394CameraDriverx64,SetPATHx64";
            }
            // Install the Beam Control App
            files.AddRange(Directory.GetFiles(path, "*FireWireBeamPro*.msi"));

            if (files.Count > 0)
            {
                foreach (string file in files)
                {
                    string option = null;
                    // Only paths containing "Basler" get the feature list; other packages install
                    // with their defaults.
                    if (file.Contains("Basler")) { option = " " + cmd_line; }
                    // GetFiles returns full paths, so Path.Combine returns file unchanged.
                    ProcessStartInfo Info = new ProcessStartInfo("msiexec.exe", "/i \"" + Path.Combine(path, file) + "\"" + option);
                    Info.UseShellExecute = true;
                    Process MyProcess = new Process();
                    MyProcess.StartInfo = Info;
                    MyProcess.Start();
                    // Waiting keeps the installs in sequence and makes ExitCode available. Any
                    // code other than 0 or 3010 skips the remaining packages, including the
                    // application.
                    MyProcess.WaitForExit();
                    // 3010: installed, a restart is required to finish
                    if (MyProcess.ExitCode != 0 && MyProcess.ExitCode != 3010) { break; }
                }
            }
        }
    }
}
