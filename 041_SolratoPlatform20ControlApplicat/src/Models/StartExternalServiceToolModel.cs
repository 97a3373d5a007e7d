/*
 * Launches service tools against the current instrument connection. The simulator path keeps a
 * loopback address or swaps in a configured default. It then starts an external simulator
 * executable from the application folder, or falls back to an in-process simulator, and finally
 * reconnects the control software to that address. The terminal and DipCheck tools just open
 * windows on the current instrument address.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Solrato.Platform20.Control.Interfaces;
using Solrato.InstrumentCommunication;
using Solrato.InstrumentTerminal;
using DipCheck;

namespace Solrato.Platform20.Control.ApplicationManagement.Models
{
    public static class StartExternalServiceToolModel
    {
        public static void StartInstrumentSimulator(IControlSoftware controlSoftware)
        {
            string instrumentAddress = controlSoftware.InstrumentAddress?.ToString() ?? "";
            // A null address becomes empty and therefore also takes the configured default.
            if (!instrumentAddress.StartsWith("127.0.0.1", StringComparison.OrdinalIgnoreCase))
            {
                // AppSettings.Get returns null when the key is absent, and that null is passed on
                // to the launch and to Connect.
                instrumentAddress = ConfigurationManager.AppSettings.Get("DefaultSimulatorAddress");
            }
            if (!TryStartInstrumentSimulator(instrumentAddress))
            {
                var simulator = new InstrumentSimulator();
                simulator.StartSimulator();
            }
            // Disconnecting first moves the control software onto the simulator's address even if
            // it was already connected elsewhere.
            controlSoftware.Disconnect();
            controlSoftware.Connect(instrumentAddress);
        }

        public static void StartInstrumentTerminal(IControlSoftware controlSoftware)
        {
            Terminal.Show(controlSoftware.InstrumentAddress, "Solrato Terminal");
        }

        public static void StartDipCheck(IControlSoftware controlSoftware)
        {
            var dipCheck = new MainForm(controlSoftware.InstrumentAddress);
            dipCheck.WindowState = FormWindowState.Normal;
            dipCheck.Show();
        }

        /// <summary>
        /// Returns false only when the executable is absent; otherwise it launches the process and
        /// returns true without waiting on it.
        /// </summary>
        private static bool TryStartInstrumentSimulator(string simulatorAddress)
        {
            var entryAssemblyPath = Assembly.GetEntryAssembly().Location;
            var path = Path.GetDirectoryName(entryAssemblyPath) ?? ".";
            var filePath = Path.Combine(path, "InstrumentSimulator.exe");
            if (!File.Exists(filePath))
            {
                return false;
            }
            // Under a debugger, the executable, two libraries and the settings file are copied
            // into a System subfolder. filePath switches to that copy once the executable copy
            // succeeds. An IOException silently stops the remaining copies, while other exceptions
            // propagate.
            if (Debugger.IsAttached)
            {
                try
                {
                    var systemPath = Path.Combine(path, "System");
                    File.Copy(filePath, Path.Combine(systemPath, "InstrumentSimulator.exe"), true);
                    filePath = Path.Combine(systemPath, "InstrumentSimulator.exe");
                    File.Copy(Path.Combine(path, "Solrato.InstrumentCommunication.dll"),
                        Path.Combine(systemPath, "Solrato.InstrumentCommunication.dll"), true);
                    File.Copy(Path.Combine(path, "Solrato.InstrumentTerminal.dll"),
                        Path.Combine(systemPath, "Solrato.InstrumentTerminal.dll"), true);
                    File.Copy(Path.Combine(path, "Solrato.InstrumentCommunication.Settings.xml"),
                        Path.Combine(systemPath, "Solrato.InstrumentCommunication.Settings.xml"), true);
                }
                catch (IOException)
                {
                    // ignored
                }
            }
            // The address is the only argument, and ErrorDialog shows the system error dialog if
            // the launch fails.
            Process.Start(new ProcessStartInfo
                          {
                              ErrorDialog = true,
                              FileName = filePath,
                              Arguments = simulatorAddress
                          });
            return true;
        }
    }
}
