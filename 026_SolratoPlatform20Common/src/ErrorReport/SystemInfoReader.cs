/*
 * Gathers a plain-text system report: application and optional instrument identity, then hardware,
 * OS, locale, memory, display, printers, drives, .NET Framework versions and USB devices.
 * CollectData appends one line or block per probe, and most probes come from the nested SystemInfo
 * class. That class reads WMI through WmiInfo, the registry, the environment and WPF system
 * parameters. Most probes catch their own errors and print them inline, so one failure leaves the
 * rest intact. Others have no handler, so their errors reach CollectData, whose finally block
 * still stores what was gathered in Data.
 */
namespace Solrato.Platform20.Common.ErrorReport
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing.Printing;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Management;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Windows;
    using Microsoft.Win32;
    using static System.FormattableString;

    public class SystemInfoReader : Reader
    {
        /// <summary>
        /// Optional instrument identity; both stay null with the parameterless constructor, and
        /// CollectData then leaves out the instrument block.
        /// </summary>
        private readonly string _instrumentType;
        private readonly string _instrumentId;

        /// <summary>
        /// Sets the report file name and provider kind; the two-argument constructor chains here so
        /// both constructors share these values.
        /// </summary>
        public SystemInfoReader()
        {
            FileName = "SystemInformation.txt";
            ProviderType = TypeOfProvider.SystemInfoReader;
        }

        public SystemInfoReader(string instrumentType, string instrumentId) : this()
        {
            _instrumentType = instrumentType;
            _instrumentId = instrumentId;
        }

        /// <summary>
        /// Writes three lines plus a blank separator for each device from Usb.GetUsbDevicesInfo;
        /// with no devices the result is only the header line.
        /// </summary>
        private static string UsbInfo()
        {
            var usbInfo = new StringBuilder();
            var info = Usb.GetUsbDevicesInfo();
            usbInfo.AppendLine("USB ports info:");

            foreach (var item in info)
            {
                // Placeholders are numbered out of argument order so that Status, argument {3},
                // prints before UsbVersion, argument {2}.
                usbInfo.AppendLine(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        "Name: {0}, Description: {1}, Status: {3}, USBVersion: {2}",
                        item.Name,
                        item.Description,
                        item.UsbVersion,
                        item.Status
                        ));
                usbInfo.AppendLine(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        "Device ID: {0},  PNP Device ID: {1}",
                        item.DeviceId,
                        item.PnpDeviceId
                        ));
                usbInfo.AppendLine(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        "Availability: {0}, ConfigManagerErrorCode: {1}, LastErrorCode: {2} ({3})",
                        item.Availability,
                        item.ConfigManagerErrorCode,
                        item.LastErrorCode,
                        item.ErrorDescription
                        ));
                usbInfo.AppendLine("");
            }

            return usbInfo.ToString();

        }

        /// <summary>
        /// Each access reads the product name, description or file version from AppVersionReader's
        /// FileVersionInfo.
        /// </summary>
        static string ApplicationProduct => AppFileVersionInfo.AppVersionReader.FileVersionInfo.ProductName;
        static string ApplicationName => AppFileVersionInfo.AppVersionReader.FileVersionInfo.FileDescription;

        public static string ApplicationVersion => AppFileVersionInfo.AppVersionReader.FileVersionInfo.FileVersion;

        /// <summary>
        /// Fills Data with the whole report. Probes run in the order listed, and the first
        /// exception to escape one skips every later append. The catch adds a note and the
        /// exception text after whatever was already gathered, and the finally block assigns Data
        /// on both paths.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public override void CollectData()
        {
            var systemInformation = new StringBuilder();
            try
            {
                systemInformation.AppendLine(Invariant($"Product: {ApplicationProduct}"));
                systemInformation.AppendLine(Invariant($"Application: {ApplicationName}"));
                systemInformation.AppendLine(Invariant($"Version: {ApplicationVersion}"));
                // The instrument block appears when either value has non-whitespace text; a null
                // one then prints "#N/A", while an empty or whitespace-only one prints as is.
                if (!string.IsNullOrWhiteSpace(_instrumentType) || !string.IsNullOrWhiteSpace(_instrumentId))
                {
                    systemInformation.AppendLine();
                    systemInformation.AppendLine(Invariant($"Instrument Type: {_instrumentType ?? "#N/A"}"));
                    systemInformation.AppendLine(Invariant($"Instrument Id: {_instrumentId ?? "#N/A"}"));
                }
                systemInformation.AppendLine();
                systemInformation.AppendLine();

                // Printers, Drives, InstalledDotNetFrameworks and UsbInfo have no handler of their
                // own, so a throw from any of them lands in the catch below and drops the lines
                // after it.
                systemInformation.AppendLine(SystemInfo.Cpu);
                systemInformation.AppendLine(SystemInfo.ComputerModel);
                systemInformation.AppendLine(SystemInfo.UpTime);
                systemInformation.AppendLine(SystemInfo.Os);
                systemInformation.AppendLine(SystemInfo.OsVersion);
                systemInformation.AppendLine(SystemInfo.ServicePack);
                systemInformation.AppendLine(SystemInfo.ReleaseId);
                systemInformation.AppendLine(SystemInfo.Language);
                systemInformation.AppendLine(SystemInfo.Culture);
                systemInformation.AppendLine(SystemInfo.Ram);
                systemInformation.AppendLine(SystemInfo.TempPath);
                systemInformation.AppendLine(SystemInfo.Resolution);
                systemInformation.AppendLine(SystemInfo.Printers);
                systemInformation.AppendLine(SystemInfo.Drives);
                systemInformation.AppendLine(SystemInfo.InstalledDotNetFrameworks);
                systemInformation.AppendLine(UsbInfo());
            }
            catch (Exception ex)
            {
                systemInformation.AppendLine();
                systemInformation.AppendLine();
                systemInformation.AppendLine("An exception occured during the execution of the information gathering:");
                systemInformation.AppendLine(ex.ToString());
            }
            finally
            {
                Data = systemInformation.ToString();
            }
        }

        /// <summary>
        /// Each probe returns a labelled line or block. Probes that catch their own failure return
        /// their label followed by "Exception thrown" and the exception text, so the report keeps
        /// its layout.
        /// </summary>
        private static class SystemInfo
        {
            public static string UpTime
            {
                get
                {
                    // TickCount counts milliseconds since system start; e.g. 90061000 ms prints "1
                    // days, 1 hours, 1 minutes", and the remaining second is dropped.
                    var upTime = TimeSpan.FromMilliseconds(Environment.TickCount);
                    return
                        "System up time: " + upTime.Days + " days, " + upTime.Hours + " hours, " + upTime.Minutes +
                        " minutes";
                }
            }

            [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
            public static string Language
            {
                get
                {
                    const string prefix = "System language: ";
                    try
                    {
                        // This is the operating system's installed UI culture, which can differ
                        // from the thread's formatting culture that Culture reports.
                        return prefix + CultureInfo.InstalledUICulture.DisplayName;
                    }
                    catch (Exception ex)
                    {
                        return prefix + "Exception thrown " + ex;
                    }
                }
            }

            [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
            public static string Culture
            {
                get
                {
                    const string prefix = "System culture: ";
                    try
                    {
                        return prefix + CultureInfo.CurrentCulture.DisplayName;
                    }
                    catch (Exception ex)
                    {
                        return prefix + "Exception thrown " + ex;
                    }
                }
            }

            [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
            public static string OsVersion
            {
                get
                {
                    const string prefix = "OS version: ";
                    try
                    {
                        return prefix + Environment.OSVersion;
                    }
                    catch (Exception ex)
                    {
                        return prefix + "Exception thrown " + ex;
                    }
                }
            }

            [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
            [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
            public static string ComputerName
            {
                get
                {
                    const string prefix = "Computer name: ";
                    try
                    {
                        return prefix + Environment.MachineName;
                    }
                    catch (Exception ex)
                    {
                        return prefix + "Exception thrown " + ex;
                    }
                }
            }

            [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
            public static string Cpu
            {
                get
                {
                    const string prefix = "CPU: ";
                    try
                    {
                        // WmiInfo returns "Unknown" instead of throwing, so a WMI failure shows as
                        // "CPU: Unknown" and this catch seldom runs; the same holds for the
                        // service pack, model and OS name probes.
                        return prefix + WmiInfo("Win32_Processor", "Name");
                    }
                    catch (Exception ex)
                    {
                        return prefix + "Exception thrown " + ex;
                    }
                }
            }

            public static string UserName
            {
                get { return "Current user: " + Environment.UserName; }
            }

            [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
            public static string ServicePack
            {
                get
                {
                    const string prefix = "OS service pack: ";
                    try
                    {
                        return prefix + WmiInfo("win32_OperatingSystem", "CSDVersion");
                    }
                    catch (Exception ex)
                    {
                        return prefix + "Exception thrown " + ex;
                    }
                }
            }

            [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
            public static string ReleaseId
            {
                get
                {
                    const string prefix = "OS release id: ";
                    // The null-conditional covers Registry.GetValue returning null when the key
                    // itself is missing; null concatenates as empty, leaving only the prefix.
                    try
                    {
                        //  The ReleaseId is stored in the registry only from Win10 2016 version (1607). 
                        //  Using empty string as the default value avoids an exception being thrown in main SystemInformation display if value doesn't exist.
                        return prefix + Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows NT\CurrentVersion", "ReleaseId", "")?.ToString();
                    }
                    catch (Exception ex)
                    {
                        return prefix + "Exception thrown " + ex;
                    }
                }
            }

            [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
            public static string ComputerModel
            {
                get
                {
                    const string prefix = "Computer model: ";
                    try
                    {
                        return prefix + WmiInfo("Win32_ComputerSystem", "Model");
                    }
                    catch (Exception ex)
                    {
                        return prefix + "Exception thrown " + ex;
                    }
                }
            }

            [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
            public static string Os
            {
                get
                {
                    const string prefix = "OS name: ";
                    try
                    {
                        return prefix + WmiInfo("Win32_OperatingSystem", "Caption");
                    }
                    catch (Exception ex)
                    {
                        return prefix + "Exception thrown " + ex;
                    }
                }
            }

            /// <summary>
            /// Each of the four values is formatted by its own property, which catches its own
            /// errors, so one failed reading prints "Exception thrown ..." after its label while
            /// the others still print.
            /// </summary>
            public static string Ram
            {
                get
                {
                    var ram = new StringBuilder();

                    ram.AppendLine("RAM physical total: " + TotalPhysicalMemory);
                    ram.AppendLine("RAM physical free: " + FreePhysicalMemory);
                    ram.AppendLine("RAM virtual total: " + TotalVirtualMemory);
                    ram.AppendLine("RAM virtual free: " + FreeVirtualMemory);

                    return ram.ToString();
                }
            }

            [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
            static string TotalPhysicalMemory
            {
                get
                {
                    const string prefix = "Exception thrown ";
                    try
                    {
                        // The WMI value is treated as bytes, parsed with the current culture and
                        // printed invariantly with two decimals; e.g. "8589934592" gives "8.00
                        // Gb". An "Unknown" from WmiInfo makes Convert.ToUInt64 throw
                        // FormatException, which the catch turns into text.
                        return string.Format(CultureInfo.InvariantCulture, "{0:0.00}", Utils.BytesToGigabytes((long)Convert.ToUInt64(WmiInfo("win32_ComputerSystem", "TotalPhysicalMemory"), NumberFormatInfo.CurrentInfo))) + " Gb";
                    }
                    catch (Exception ex)
                    {
                        return prefix + ex;
                    }
                }
            }

            [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
            static string FreePhysicalMemory
            {
                get
                {
                    const string prefix = "Exception thrown ";
                    try
                    {
                        // This value is treated as kilobytes, unlike the total physical memory;
                        // e.g. "4194304" gives "4.00 Gb".
                        return string.Format(CultureInfo.InvariantCulture, "{0:0.00}", Utils.KilobytesToGigabytes((long)Convert.ToUInt64(WmiInfo("win32_OperatingSystem", "FreePhysicalMemory"), NumberFormatInfo.CurrentInfo))) + " Gb";
                    }
                    catch (Exception ex)
                    {
                        return prefix + ex;
                    }
                }
            }

            [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
            static string TotalVirtualMemory
            {
                get
                {
                    const string prefix = "Exception thrown ";
                    try
                    {
                        // This value is also treated as kilobytes; a non-numeric result such as
                        // "Unknown" ends in the catch.
                        return string.Format(CultureInfo.InvariantCulture, "{0:0.00}", Utils.KilobytesToGigabytes((long)Convert.ToUInt64(WmiInfo("win32_OperatingSystem", "TotalVirtualMemorySize"), NumberFormatInfo.CurrentInfo))) + " Gb";
                    }
                    catch (Exception ex)
                    {
                        return prefix + ex;
                    }
                }
            }

            [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
            static string FreeVirtualMemory
            {
                get
                {
                    const string prefix = "Exception thrown ";
                    try
                    {
                        // Uses the same kilobyte conversion and failure path as the three memory
                        // figures above.
                        return string.Format(CultureInfo.InvariantCulture, "{0:0.00}", Utils.KilobytesToGigabytes((long)Convert.ToUInt64(WmiInfo("win32_OperatingSystem", "FreeVirtualMemory"), NumberFormatInfo.CurrentInfo))) + " Gb";
                    }
                    catch (Exception ex)
                    {
                        return prefix + ex;
                    }
                }
            }

            [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
            public static string Resolution
            {
                get
                {
                    const string prefix = "Screen resolution :";
                    try
                    {
                        // SystemParameters reports WPF device-independent units of 1/96 inch, so
                        // with display scaling the figures differ from pixels; e.g. a 1920-pixel
                        // width at 150% scaling reports 1280.
                        var wCr = SystemParameters.PrimaryScreenWidth.ToString(CultureInfo.InvariantCulture);
                        var hCr = SystemParameters.PrimaryScreenHeight.ToString(CultureInfo.InvariantCulture);
                        return prefix + wCr + " * " + hCr;
                    }
                    catch (Exception ex)
                    {
                        return prefix + "Exception thrown " + ex;
                    }
                }
            }

            [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
            public static string ColorDepth
            {
                get
                {
                    const string prefix = "Screen color depth :";
                    try
                    {
                        return prefix + WmiInfo("win32_DisplayControllerConfiguration", "BitsPerPixel");
                    }
                    catch (Exception ex)
                    {
                        return prefix + "Exception thrown " + ex;
                    }
                }
            }

            [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
            public static string TempPath
            {
                get
                {
                    const string prefix = "Temporary path: ";
                    try
                    {
                        return prefix + Path.GetTempPath();
                    }
                    catch (Exception ex)
                    {
                        return prefix + "Exception thrown " + ex;
                    }
                }
            }

            /// <summary>
            /// Writes one "Printer: " line per installed printer and no header; with no printers it
            /// returns an empty string.
            /// </summary>
            public static string Printers
            {
                get
                {
                    var printers = new StringBuilder();
                    foreach (var printer in PrinterSettings.InstalledPrinters)
                    {
                        printers.Append("Printer: ");
                        printers.AppendLine(printer.ToString());
                    }
                    return printers.ToString();
                }
            }

            public static string Drives
            {
                get
                {
                    var drives = new StringBuilder();
                    drives.AppendLine("Drives:");
                    foreach (DriveInfo driveInfo in DriveInfo.GetDrives())
                    {
                        // Sizes are read only for ready drives, because DriveInfo size properties
                        // throw for a drive that is not ready, such as an empty removable drive;
                        // the others list only name and type.
                        if (driveInfo.IsReady)
                            drives.AppendLine(driveInfo.Name + ", " + driveInfo.DriveType +
                                              ", Free space: " +
                                              string.Format(CultureInfo.InvariantCulture, "{0:0.00}", Utils.BytesToGigabytes(driveInfo.TotalFreeSpace)) + " Gb of totally " +
                                              string.Format(CultureInfo.InvariantCulture, "{0:0.00}", Utils.BytesToGigabytes(driveInfo.TotalSize)) + " Gb");
                        else
                            drives.AppendLine(driveInfo.Name + ", " + driveInfo.DriveType);
                    }
                    return drives.ToString();
                }
            }

            public static string SpecialFolders
            {
                get
                {
                    var sps = new StringBuilder();
                    foreach (Environment.SpecialFolder sp in
                        Enum.GetValues(typeof(Environment.SpecialFolder)))
                    {
                        sps.AppendLine(sp + ": " + Environment.GetFolderPath(sp));
                    }
                    return sps.ToString();
                }
            }

            /// <summary>
            /// Lists .NET Framework versions from the NDP registry key, taking only subkeys whose
            /// names start with "v" followed by a digit. If the NDP key is missing, OpenSubKey
            /// returns null and the GetSubKeyNames call throws, which reaches CollectData's catch.
            /// </summary>
            [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
            public static string InstalledDotNetFrameworks
            {
                get
                {
                    // These are scratch values overwritten on each iteration; nothing carries over
                    // between keys.
                    var subkeyName = string.Empty;
                    var versionNumber = string.Empty;
                    var dotNetFrameworks = new StringBuilder();
                    dotNetFrameworks.AppendLine("Installed .Net Frameworks:");
                    foreach (var keyName in Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP")
                        .GetSubKeyNames()
                        .Where(keyname => Regex.IsMatch(keyname, @"^v\d")))
                    {
                        switch (keyName)
                        {
                            // Prints one line per subkey of this key in the form "version (subkey
                            // name)". There is no local catch here, so a subkey without a Version
                            // value makes ToString throw out of the whole property.
                            case "v4":
                                {
                                    subkeyName = @"SOFTWARE\Microsoft\NET Framework Setup\NDP\" + keyName;
                                    var clients = Registry.LocalMachine.OpenSubKey(subkeyName).GetSubKeyNames();
                                    for (var i = 0; i < clients.Length; i++)
                                    {
                                        var client = clients[i];
                                        subkeyName = @"SOFTWARE\Microsoft\NET Framework Setup\NDP\" + keyName +
                                                     "\\" + client;
                                        versionNumber = Registry.LocalMachine.OpenSubKey(subkeyName).GetValue("Version").
                                            ToString();
                                        versionNumber = string.Format(CultureInfo.InvariantCulture, "{0} ({1})", versionNumber, client);
                                        dotNetFrameworks.AppendLine(versionNumber);
                                    }
                                    break;
                                }
                            case "v4.0":
                                // Not required
                                break;
                            // Only the key name is printed for this key; no Version value is read.
                            case "v1.1.4322":
                                {
                                    dotNetFrameworks.AppendLine(keyName);
                                    break;
                                }
                            // Prints the key's Version value; a missing key or value is caught and
                            // replaced by a fallback line naming the key, so the loop goes on.
                            default:
                                try
                                {
                                    subkeyName = @"SOFTWARE\Microsoft\NET Framework Setup\NDP\" + keyName;
                                    versionNumber =
                                        Registry.LocalMachine.OpenSubKey(subkeyName).GetValue("Version").ToString();
                                    dotNetFrameworks.AppendLine(versionNumber);
                                }
                                catch
                                {
                                    dotNetFrameworks.AppendLine(@"Unexpected framwork version - " + keyName);
                                }
                                break;
                        }
                    }
                    return dotNetFrameworks.ToString();
                }
            }

            /// <summary>
            /// Reads property key from the first instance of WMI class identifier. It returns
            /// "Unknown" when the class has no instances, the value is null, or anything throws
            /// (unknown class or property, WMI unavailable), so callers never get an exception from
            /// it.
            /// </summary>
            [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
            private static string WmiInfo(string identifier, string key)
            {
                try
                {
                    var mc = new ManagementClass(identifier);
                    var moc = mc.GetInstances();
                    foreach (var mo in moc)
                    {
                        // The return inside the loop means only the first instance counts; e.g. on
                        // a machine with two processors only the first Win32_Processor name is
                        // reported.
                        return mo.Properties[key].Value?.ToString() ?? "Unknown";
                    }
                }
                catch
                {
                    // skip
                }
                return "Unknown";
            }
        }
    }
}
