/*
 * Gathers product name, version, company, firmware type and simulator flag for an executable or
 * library. Load first tries the Windows version resource through FileVersionInfo. When that
 * resource has no usable product version, it opens the file as ELF and parses a "version" section
 * of "Key: value" lines. Either path ends in the main constructor, which also works out IsValid.
 * The parameterless constructor is the fallback when no ELF section can be read.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace Solrato.InstrumentCommunication.Deployment
{
    public class ExeOrDllFileInfo
    {
        public string ProductName { get; }
        public string ProductVersion { get; }
        public string CompanyName { get; }
        public string FirmwareType { get; }
        public bool IsSimulator { get; }
        public bool IsValid { get; }
        public bool IsLinux { get; }

        public ExeOrDllFileInfo(string productName, string productVersion, string companyName, string firmwareType, bool isSimulator, bool isLinux)
        {
            this.ProductName = productName;
            this.ProductVersion = productVersion;
            this.CompanyName = companyName;
            this.FirmwareType = firmwareType;
            this.IsSimulator = isSimulator;
            this.IsLinux = isLinux;
            // IsValid is false only when all three hold at once: the name is blank, the company is
            // blank and the version does not parse. A blank name and company with version "1.2"
            // still counts as valid.
            this.IsValid = !(string.IsNullOrWhiteSpace(productName) 
                            && string.IsNullOrWhiteSpace(companyName) 
                            && !Version.TryParse(productVersion, out _));
        }

        /// <summary>
        /// Placeholder result used when neither metadata source yields data; IsValid is false.
        /// </summary>
        public ExeOrDllFileInfo()
        {
            this.ProductName = "";
            this.ProductVersion = "0";
            this.CompanyName = "";
            this.FirmwareType = "";
            this.IsSimulator = false;
            this.IsValid = false;
            this.IsLinux = false;
        }

        public static ExeOrDllFileInfo Load(string exeOrDllFile)
        {
            FileVersionInfo version = FileVersionInfo.GetVersionInfo(exeOrDllFile);

            // Check the load went well or if it is a Linux executable
            if (IsFileVersionInfoValid(version))
            {
                return LoadWindowsFileInfo(version);
            }
            
            bool hasSignatureFile = File.Exists(exeOrDllFile + ".sig") || File.Exists(exeOrDllFile + ".asc");
            
            // This Open overload returns null on failure instead of throwing. using accepts null,
            // and LoadLinuxFileInfo turns null into the placeholder result.
            using (var elfInfo = ElfFileReader.Open(exeOrDllFile, out ExitCode _))
            {
                return LoadLinuxFileInfo(elfInfo, hasSignatureFile);
            }
        }
        
        private static ExeOrDllFileInfo LoadWindowsFileInfo(FileVersionInfo info)
        {
            string productName = info.ProductName;
            Version productVersion = new Version(info.ProductMajorPart, info.ProductMinorPart,
                info.ProductBuildPart, info.ProductPrivatePart);
            string firmwareType = "";
            // Firmware type is taken from SpecialBuild only when the file is flagged as a special
            // build; otherwise it stays empty.
            if (info.IsSpecialBuild)
            {
                firmwareType = info.SpecialBuild ?? "";
            }
            // FileDescription can be null, in which case it is treated as empty.
            bool isSimulator = (info.FileDescription ?? "").EndsWith("Simulator", StringComparison.OrdinalIgnoreCase);
            return new ExeOrDllFileInfo(productName, productVersion.ToString(), info.CompanyName, firmwareType, isSimulator, false);
        }
        
        /// <summary>
        /// Returns the trimmed text after the first line that starts with "Key: ", ignoring case,
        /// or "" if no line does. "Version: 1.4.2 " yields "1.4.2". A "ProductVersion:" line does
        /// not match the key "Version" because the match is on the start of the line.
        /// </summary>
        private static string GetKeyValue(IEnumerable<string> lines, string key)
        {
            key += ": ";
            foreach (string line in lines)
            {
                if (line.StartsWith(key, StringComparison.OrdinalIgnoreCase))
                {
                    return line.Substring(key.Length).Trim();
                }
            }

            return "";
        }

        private static ExeOrDllFileInfo LoadLinuxFileInfo(ElfFileReader elfInfo, bool hasSignatureFile)
        {
            string info = "";
            if (elfInfo is null || !elfInfo.TryReadSection("version", out info))
            {
                return new ExeOrDllFileInfo();
            }
            
            // Turning '\r' into '\n' lets CRLF, CR and LF endings all split the same way.
            // RemoveEmptyEntries drops the blank entries that CRLF leaves.
            info = info.Replace('\r', '\n');
            
            string[] rows = info.Split("\n".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            
            string productName = GetKeyValue(rows, "ProductName");
            string productVersion = GetKeyValue(rows, "Version");
            // The company name is a fixed literal, not a value read from the section.
            string companyName = "Mimera";
            string firmwareType = GetKeyValue(rows, "FirmwareType");
            bool isSimulator = GetKeyValue(rows, "Purpose").EndsWith("Simulator", StringComparison.OrdinalIgnoreCase);

            return new ExeOrDllFileInfo(productName, productVersion, companyName, firmwareType, 
                isSimulator, true);
        }
        
        /// <summary>
        /// Treats the resource as usable only if at least one product version part is nonzero and
        /// both ProductVersion and CompanyName are non-null.
        /// </summary>
        private static bool IsFileVersionInfoValid(FileVersionInfo version)
        {
            return !(version.ProductMajorPart == 0
                && version.ProductMinorPart == 0
                && version.ProductBuildPart == 0
                && version.ProductPrivatePart == 0)
                && !(version.ProductVersion is null)
                && !(version.CompanyName is null);
        }
    }
}
