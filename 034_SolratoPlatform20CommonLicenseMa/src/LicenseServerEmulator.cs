/*
 * Emulates a license server with a key/value text file that holds an availability flag and a
 * checked-out flag for each known license. Every query and checkout re-reads the file through
 * ConfigTextFileHandler rather than caching state. Flag lookups are static and use
 * LicenseServerMockConfigFileFullPath, so all instances and the static AvailableLicenses and
 * AllCheckedOutLicenses see the same data. Constructing an instance creates the file or adds
 * missing flags, defaulting each license to available and not checked out. Reported usage, users
 * and hosts derive from the two flags, with the current user and machine name returned as the
 * holder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using Solrato.Platform20.Common.ProgramData;
using Solrato.Platform20.Common.ConfigTextFile;

namespace Solrato.Platform20.Common.LicenseManager
{
    namespace LicenseManagerEmulation
    {
        public sealed class LicenseServerEmulator : ILicenseSource
        {
            public const string LicenseServerMockConfigFileName
                = "Solrato.Platform20.Common.LicenseManager.LicenseServerEmulatorConfig.txt";

            private static readonly string DefaultLicenseServerMockConfigFileFullPath
                = Folders.EvaluationSoftware(LicenseServerMockConfigFileName);

            /// <summary>
            /// Settable; flag lookups, checkouts and saves of default flags all go through this
            /// static path.
            /// </summary>
            public static string LicenseServerMockConfigFileFullPath { get; set; }
                = DefaultLicenseServerMockConfigFileFullPath;

            public LicenseServerEmulator()
                : this(LicenseServerMockConfigFileFullPath)
            {
            }

            public LicenseServerEmulator(string filepath)
            {
                Filepath = filepath ?? throw new ArgumentNullException(nameof(filepath));

                // A missing file is created with default flags; an existing one keeps its values
                // and only gains flags for licenses it lacks.
                if (!File.Exists(filepath))
                {
                    CreateFile();
                }
                else
                {
                    UpdateFile();
                }
            }

            public string ServerName { get; } = "";

            public bool IsAllowedToEditLicenseSettings => false;

            private string Filepath { get; }

            public LicenseUsageInfo GetLicenseUsageInfo(SolratoLicense license)
            {
                // An available license reports 2 in the second position and then 1 or 0 from its
                // checked-out flag; an unavailable one reports 0 and 0. For example, Extended with
                // IsAvailable true and IsCheckedOut true gives (2, 1).
                return IsLicenseAvailable(license)
                    ? new LicenseUsageInfo(license, 2, IsLicenseCheckedOut(license) ? 1 : 0)
                    : new LicenseUsageInfo(license, 0, 0);
            }

            public IEnumerable<string> GetCurrentUsersOfLicense(SolratoLicense license)
            {
                return !IsLicenseCheckedOut(license)
                    ? Enumerable.Empty<string>()
                    : new List<string>() { Environment.UserName };
            }

            public IEnumerable<string> GetCurrentHostsOfLicense(SolratoLicense license)
            {
                return !IsLicenseCheckedOut(license)
                    ? Enumerable.Empty<string>()
                    : new List<string>() { Environment.MachineName };
            }

            public static LicenseServerEmulator CreateLicenseServerEmulator()
            {
                return new LicenseServerEmulator();
            }

            private void CreateFile()
            {
                var dictionary = new Dictionary<string, string>();

                WriteFile(Filepath, dictionary);
            }

            private void UpdateFile()
            {
                var dictionary = ConfigTextFileHandler.GetConfigurationKeyValues(Filepath);

                WriteFile(Filepath, dictionary);
            }

            /// <summary>
            /// Returns true only when the key was added, which tells WriteFile the file needs
            /// saving; existing values are never overwritten.
            /// </summary>
            private static bool AddToDictionaryIfNotExists(
                Dictionary<string, string> dictionary, string key, string defaultValue)
            {
                if (dictionary.ContainsKey(key))
                {
                    return false;
                }

                dictionary[key] = defaultValue;
                return true;
            }

            private static void WriteFile(string filepath, Dictionary<string, string> dictionary)
            {
                var shouldBeSaved = false;

                foreach (var license in SolratoLicense.AllLicenses)
                {
                    var isAvailableKey = IsAvailableKey(license);
                    var isCheckedOutKey = IsCheckedOutKey(license);

                    // Keys are the flag name followed by the FeatureId, e.g.
                    // IsAvailableSolratoInsightGxP defaulting to true and
                    // IsCheckedOutSolratoInsightGxP defaulting to false.
                    shouldBeSaved |= AddToDictionaryIfNotExists(dictionary, isAvailableKey, "true");
                    shouldBeSaved |= AddToDictionaryIfNotExists(dictionary, isCheckedOutKey, "false");
                }

                // Skipping the save when nothing was added leaves an already complete file
                // untouched.
                if (shouldBeSaved)
                {
                    ConfigTextFileHandler.WriteConfigurationKeyValues(dictionary, LicenseServerMockConfigFileFullPath);
                }
            }

            public static IEnumerable<SolratoLicense> AvailableLicenses
                => SolratoLicense.AllLicenses.Where(IsLicenseAvailable).ToList();

            public static IEnumerable<SolratoLicense> AllCheckedOutLicenses
                => SolratoLicense.AllLicenses.Where(lic => IsLicenseAvailable(lic) && IsLicenseCheckedOut(lic)).ToList();

            /// <summary>
            /// A license counts as checked out only if both its availability and checked-out flags
            /// are true; ToList snapshots the file state at the time of reading.
            /// </summary>
            public IEnumerable<SolratoLicense> CheckedOutLicenses
                => SolratoLicense.AllLicenses.Where(lic => IsLicenseAvailable(lic) && IsLicenseCheckedOut(lic)).ToList();

            public bool CheckOutLicenses(ICollection<SolratoLicense> licenses)
            {
                foreach (var license in licenses)
                {
                    CheckOutLicense(license);
                }

                // Returns true whatever the flags say; each license's flag is set on its own.
                return true;
            }

            private static void CheckOutLicense(SolratoLicense license) => CheckOutOrInLicense(license, true);

            private static void CheckInLicense(SolratoLicense license) => CheckOutOrInLicense(license, false);

            private static void CheckOutOrInLicense(SolratoLicense license, bool isCheckOut)
            {
                var key = IsCheckedOutKey(license);

                // The whole file is reloaded and rewritten so other keys keep their current
                // values. The write happens only when the flag actually changes, so repeating a
                // checkout or check-in leaves the file alone.
                var dictionary = ConfigTextFileHandler.GetConfigurationKeyValues(LicenseServerMockConfigFileFullPath);

                if (isCheckOut && !IsLicenseCheckedOut(license)) // Only execute this if the license we're checking out is not checked out.
                {
                    dictionary[key] = "true";
                    ConfigTextFileHandler.WriteConfigurationKeyValues(dictionary, LicenseServerMockConfigFileFullPath);
                }
                if (!isCheckOut && IsLicenseCheckedOut(license)) // Only execute this if the license we're checking in is checked out.
                {
                    dictionary[key] = "false";
                    ConfigTextFileHandler.WriteConfigurationKeyValues(dictionary, LicenseServerMockConfigFileFullPath);
                }
            }

            public void CheckInAllLicenses()
            {
                // CheckedOutLicenses is evaluated once into a list before the loop, so clearing
                // flags during iteration does not disturb the enumeration.
                foreach (var claimed in CheckedOutLicenses)
                {
                    CheckInLicense(claimed);
                }
            }

            private static string IsAvailableKey(SolratoLicense license) => "IsAvailable" + license.FeatureId;

            private static string IsCheckedOutKey(SolratoLicense license) => "IsCheckedOut" + license.FeatureId;

            /// <summary>
            /// Read fresh from the file on every call; how a missing or unparsable value is treated
            /// is up to ConfigTextFileHandler.GetBoolConfigValue.
            /// </summary>
            private static bool IsLicenseAvailable(SolratoLicense license)
            {
                return ConfigTextFileHandler.GetBoolConfigValue(IsAvailableKey(license), LicenseServerMockConfigFileFullPath);
            }

            private static bool IsLicenseCheckedOut(SolratoLicense license)
            {
                return ConfigTextFileHandler.GetBoolConfigValue(IsCheckedOutKey(license), LicenseServerMockConfigFileFullPath);
            }

            public bool ConnectedToServer() => true;

            public void CheckInLicenses(IEnumerable<SolratoLicense> claimed) { }

            public void Dispose() {}
        }
    }
}
