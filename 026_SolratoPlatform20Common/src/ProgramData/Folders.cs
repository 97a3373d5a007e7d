using System;
using System.IO;

namespace Solrato.Platform20.Common.ProgramData
{
    /// <summary>
    /// IMPORTANT NOTICE:
    /// Folders paths building functionalities must always be defined very carfully
    /// since they could have impacts such as causing moving/racing of 16k.db!
    /// </summary>
    public static class Folders
    {
        /// <summary>
        /// Shared relative part of both the machine-wide and the per-user data folder.
        /// </summary>
        private const string InternalDataFolderPath = @"Solrato\Insight";
        private const string InstallationCommonFolder = "Solrato";
        private const string ControlSoftwareInstallationFolder = "Solrato 8K Control Software";
        private const string EvaluationSoftwareInstallationFolder = "Solrato Insight Evaluation Software";

        //IMPORANT: Don't use Directory.GetCurrentDirectory(), it needs "full trust" to run

        public static string Solrato(string fileName)
        {
            return Path.Combine(Solrato(), fileName);
        }

        /// <summary>
        /// C:\ProgramData\Solrato\Insight
        /// </summary>
        public static string Solrato()
        {
            // Machine-wide data root, shared by all users; the control and evaluation folders sit
            // below it.
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), InternalDataFolderPath);
        }

        public static string SolratoUser(string fileName)
        {
            return Path.Combine(SolratoUser(), fileName);
        }

        /// <summary>
        /// C:\Use\AppData\Local\Solrato\Insight
        /// </summary>
        public static string SolratoUser()
        {
            // Same relative part under the per-user local data folder, so each user gets a
            // separate copy.
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), InternalDataFolderPath);
        }

        public static string ControlSoftware(string fileName)
        {
            return Path.Combine(ControlSoftware(), fileName);
        }

        public static string ControlSoftware()
        {
            // Below the machine-wide data root, not the installation folder.
            return Path.Combine(Solrato(), "Control Software");
        }

        /// <summary>
        /// The Insight API server's data and default log folder, below the machine-wide data root.
        /// </summary>
        public static string ApiServer()
        {
            return Path.Combine(Solrato(), "Server");
        }

        public static string ControlSoftwareInstallationPath()
        {
            return Path.Combine(GetProgramFilesFolderPath(), InstallationCommonFolder, ControlSoftwareInstallationFolder);
        }

        public static string EvaluationSoftware(string fileName)
        {
            return Path.Combine(EvaluationSoftware(), fileName);
        }

        public static string EvaluationSoftware()
        {
            return Path.Combine(Solrato(), "Evaluation Software");
        }

        public static string EvaluationSoftwareInstallationPath()
        {
            return Path.Combine(GetProgramFilesFolderPath(), InstallationCommonFolder, EvaluationSoftwareInstallationFolder);
        }

        /// <summary>
        /// Gets the C:\Program Files (x86)
        /// </summary>
        private static string GetProgramFilesFolderPath()
        {
            // SpecialFolder.ProgramFilesX86 does not follow the bitness of the process, so a 32-bit process
            // and a 64-bit process get the same folder here.
            return Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86);
        }

        /// <summary>
        /// Wildcard patterns for file searches; they match any executable name that ends this way.
        /// </summary>
        public const string ControlExecutableFileNameMatchString = "*Control.exe";
        public const string EvaluationExecutableFileNameMatchString = "*Evaluation.exe";
    }

}
