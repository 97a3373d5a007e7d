/*
 * Emulates a license server by keeping all state in a key/value text file. Each license has two
 * boolean keys, one for whether it is available and one for whether it is checked out. Every query
 * and change reads the file again through ConfigTextFileHandler, so all instances share that state
 * and see edits made by hand. Instances come only from CreateLicenseManagerMock, which first makes
 * sure the file exists and holds every key. Check-out and check-in rewrite the whole key set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Solrato.Platform20.Common.ConfigTextFile;
using Solrato.Platform20.Common.ProgramData;

namespace Solrato.Platform20.Common.LicenseManager.LicenseManagerEmulation
{
    public class LicenseManagerEmulator : IApplicationLicenseManager, ILogonLicenseManager
    {
        public const string LicenseServerMockConfigFileName = "Solrato.Platform20.Common.LicenseManager.LicenseServerEmulatorConfig.txt";

        /// <summary>
        /// This is computed once at type initialisation and used as the starting value of the
        /// settable path below.
        /// </summary>
        private static readonly string DefaultLicenseServerMockConfigFileFullPath = Folders.EvaluationSoftware(LicenseServerMockConfigFileName);
        /// <summary>
        /// Every member reads this on each call, so setting it redirects later reads and writes,
        /// including those of instances already created.
        /// </summary>
        public static string LicenseServerMockConfigFileFullPath { get; set; } = DefaultLicenseServerMockConfigFileFullPath;

        /// <summary>
        /// Both key tables must list every License in use. A license missing here makes the lookups
        /// below throw KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<License, string> LicenseToAvailableLicenseKeyDictionary = new Dictionary<License, string>
        {
            {License.BasePackage, "IsAvailableBase"},
            {License.ExtendedPackage, "IsAvailableExtended"},
            {License.ConcentrationAnalysisPackage, "IsAvailableConcentrationAnalysis"},
            {License.EpitopeBinningPackage, "IsAvailableEpitopeBinning"},
            {License.GxpPackage, "IsAvailableGxp"},
            {License.DataIntegration, "IsAvailableDataIntegration"},
            {License.MachineLearning, "IsAvailableMachineLearning"}
        };
        private static readonly Dictionary<License, string> LicenseToCheckedOutLicenseKeyDictionary = new Dictionary<License, string>
        {
            {License.BasePackage, "IsCheckedOutBase"},
            {License.ExtendedPackage, "IsCheckedOutExtended"},
            {License.ConcentrationAnalysisPackage, "IsCheckedOutConcentrationAnalysis"},
            {License.EpitopeBinningPackage, "IsCheckedOutEpitopeBinning"},
            {License.GxpPackage, "IsCheckedOutGxp"},
            {License.DataIntegration, "IsCheckedOutDataIntegration"},
            {License.MachineLearning, "IsCheckedOutMachineLearning"}
        };

        public string ServerName { get; }

        public bool IsAllowedToEditLicenseSettings => false;

        /// <summary>
        /// The emulated total is always 1. An unavailable license reports inUse 0. An available
        /// license reports inUse 1 when checked out and 0 otherwise, so available and checked out
        /// gives (1, 1).
        /// </summary>
        public LicenseUsageInfo GetLicenseUsageInfo(License license)
        {
            if (!IsLicenseAvailable(license))
            {
                return new LicenseUsageInfo(license, total: 1, inUse: 0);
            }

            var userCount = IsLicenseCheckedOut(license) ? 1 : 0;
            return new LicenseUsageInfo(license, total: 1, inUse: userCount);
        }

        /// <summary>
        /// This tests only the checked-out key, not availability, so a license marked unavailable
        /// but checked out still reports the current Windows user.
        /// </summary>
        public IEnumerable<string> GetCurrentUsersOfLicense(License license)
        {
            if (!IsLicenseCheckedOut(license))
            {
                return Enumerable.Empty<string>();
            }

            return new[] { Environment.UserName };
        }

        /// <summary>
        /// This follows the same rule as GetCurrentUsersOfLicense and reports the local machine
        /// name.
        /// </summary>
        public IEnumerable<string> GetCurrentHostsOfLicense(License license)
        {
            if (!IsLicenseCheckedOut(license))
            {
                return Enumerable.Empty<string>();
            }

            return new[] { Environment.MachineName };
        }

        /// <summary>
        /// The private constructor forces callers through CreateLicenseManagerMock, so the config
        /// file is prepared before any instance exists. ServerName is never assigned and stays
        /// null.
        /// </summary>
        private LicenseManagerEmulator() { }

        public static LicenseManagerEmulator CreateLicenseManagerMock()
        {
            // Only the default evaluation folder is created here. If
            // LicenseServerMockConfigFileFullPath points elsewhere, that folder must already
            // exist.
            if (!Directory.Exists(Folders.EvaluationSoftware()))
            {
                Directory.CreateDirectory(Folders.EvaluationSoftware());
            }

            // A new file gets every key at its default. An existing file keeps its values and only
            // gains keys for licenses added to the tables.
            if (!File.Exists(LicenseServerMockConfigFileFullPath))
            {
                CreateFile();
            }
            else
            {
                // There are new mock licenses added
                UpdateFile();
            }

            return new LicenseManagerEmulator();
        }

        private static void CreateFile()
        {
            WriteFile(new Dictionary<string, string>());
        }

        private static void UpdateFile()
        {
            var dictionary = ConfigTextFileHandler.GetConfigurationKeyValues(LicenseServerMockConfigFileFullPath);
            WriteFile(dictionary);
        }

        /// <summary>
        /// Missing availability keys default to "true" and missing checked-out keys to "false", so
        /// a fresh file makes every license available and none checked out. Existing values are
        /// never overwritten. The file is written only when at least one key was added, so a
        /// complete file is left unchanged.
        /// </summary>
        private static void WriteFile(Dictionary<string, string> dictionary)
        {
            bool changes = false;

            foreach (var availableKeys in LicenseToAvailableLicenseKeyDictionary.Values)
            {
                if (!dictionary.ContainsKey(availableKeys))
                {
                    dictionary[availableKeys] = "true";
                    changes = true;
                }
            }

            foreach (var checkoutKeys in LicenseToCheckedOutLicenseKeyDictionary.Values)
            {
                if (!dictionary.ContainsKey(checkoutKeys))
                {
                    dictionary[checkoutKeys] = "false";
                    changes = true;
                }
            }

            if (changes)
            {
                ConfigTextFileHandler.WriteConfigurationKeyValues(dictionary, LicenseServerMockConfigFileFullPath);
            }
        }

        /// <summary>
        /// Every property below reads the file again, so one call reads it seven times. The list
        /// follows the fixed order written here, not the enum order.
        /// </summary>
        public static IEnumerable<License> AvailableLicenses
        {
            get
            {
                var availableLicenses = new List<License>();
                if (IsBasePackageLicenseAvailable) availableLicenses.Add(License.BasePackage);
                if (IsExtendedPackageLicenseAvailable) availableLicenses.Add(License.ExtendedPackage);
                if (IsConcentrationAnalysisPackageLicenseAvailable) availableLicenses.Add(License.ConcentrationAnalysisPackage);
                if (IsEpitopeBinningPackageLicenseAvailable) availableLicenses.Add(License.EpitopeBinningPackage);
                if (IsGxpLicenseAvailable) availableLicenses.Add(License.GxpPackage);
                if (IsDataIntegrationLicenseAvailable) availableLicenses.Add(License.DataIntegration);
                if (IsMachineLearningLicenseAvailable) availableLicenses.Add(License.MachineLearning);
                return availableLicenses;
            }
        }

        /// <summary>
        /// A license counts as checked out only when both of its keys are true. For example,
        /// IsAvailableGxp=false with IsCheckedOutGxp=true leaves GxpPackage out.
        /// </summary>
        public IEnumerable<License> CheckedOutLicenses()
        {
            var checkedOutLicenses = new List<License>();
            if (IsBasePackageLicenseAvailable && IsBasePackageLicenseCheckedOut) checkedOutLicenses.Add(License.BasePackage);
            if (IsExtendedPackageLicenseAvailable && IsExtendedPackageLicenseCheckedOut) checkedOutLicenses.Add(License.ExtendedPackage);
            if (IsConcentrationAnalysisPackageLicenseAvailable && IsConcentrationAnalysisPackageLicenseCheckedOut) checkedOutLicenses.Add(License.ConcentrationAnalysisPackage);
            if (IsEpitopeBinningPackageLicenseAvailable && IsEpitopeBinningPackageLicenseCheckedOut) checkedOutLicenses.Add(License.EpitopeBinningPackage);
            if (IsGxpLicenseAvailable && IsGxPLicenseCheckedOut) checkedOutLicenses.Add(License.GxpPackage);
            if (IsDataIntegrationLicenseAvailable && IsDataIntegrationLicenseCheckedOut) checkedOutLicenses.Add(License.DataIntegration);
            if (IsMachineLearningLicenseAvailable && IsMachineLearningLicenseCheckedOut) checkedOutLicenses.Add(License.MachineLearning);
            return checkedOutLicenses;
        }

        /// <summary>
        /// The result is true for any input. Licenses marked unavailable are still flagged checked
        /// out in the file, though CheckedOutLicenses will not list them. A null collection throws.
        /// </summary>
        public bool CheckOutLicenses(ICollection<License> licenses)
        {
            foreach (var license in licenses)
            {
                CheckOutLicense(license);
            }
            return true;
        }

        private static void CheckOutLicense(License license)
        {
            CheckOutOrInLicense(license, isCheckOut: true);
        }

        private static void CheckInLicense(License license)
        {
            CheckOutOrInLicense(license, isCheckOut: false);
        }

        /// <summary>
        /// The key lookup comes first, so an unknown license throws before any file access. The
        /// file is rewritten only when the state actually changes, so checking out an already
        /// checked-out license writes nothing.
        /// </summary>
        private static void CheckOutOrInLicense(License license, bool isCheckOut)
        {
            var key = LicenseToCheckedOutLicenseKeyDictionary[license];
            var dictionary = ConfigTextFileHandler.GetConfigurationKeyValues(LicenseServerMockConfigFileFullPath);
            if (isCheckOut && !IsLicenseCheckedOut(license))
            {
                dictionary[key] = "true";
                ConfigTextFileHandler.WriteConfigurationKeyValues(dictionary, LicenseServerMockConfigFileFullPath);
            }
            if (!isCheckOut && IsLicenseCheckedOut(license))
            {
                dictionary[key] = "false";
                ConfigTextFileHandler.WriteConfigurationKeyValues(dictionary, LicenseServerMockConfigFileFullPath);
            }
        }

        /// <summary>
        /// CheckedOutLicenses returns a finished list, so rewriting the file inside the loop is
        /// safe. Licenses that are checked out but unavailable are not in that list, and their
        /// checked-out keys stay true.
        /// </summary>
        public void CheckInAllLicenses()
        {
            foreach (var license in CheckedOutLicenses())
            {
                CheckInLicense(license);
            }
        }

        private static bool IsBasePackageLicenseAvailable => IsLicenseAvailable(License.BasePackage);
        private static bool IsExtendedPackageLicenseAvailable => IsLicenseAvailable(License.ExtendedPackage);
        private static bool IsConcentrationAnalysisPackageLicenseAvailable => IsLicenseAvailable(License.ConcentrationAnalysisPackage);
        private static bool IsEpitopeBinningPackageLicenseAvailable => IsLicenseAvailable(License.EpitopeBinningPackage);
        private static bool IsGxpLicenseAvailable => IsLicenseAvailable(License.GxpPackage);
        private static bool IsDataIntegrationLicenseAvailable => IsLicenseAvailable(License.DataIntegration);
        private static bool IsMachineLearningLicenseAvailable => IsLicenseAvailable(License.MachineLearning);

        private static bool IsBasePackageLicenseCheckedOut => IsLicenseCheckedOut(License.BasePackage);
        private static bool IsExtendedPackageLicenseCheckedOut => IsLicenseCheckedOut(License.ExtendedPackage);
        private static bool IsConcentrationAnalysisPackageLicenseCheckedOut => IsLicenseCheckedOut(License.ConcentrationAnalysisPackage);
        private static bool IsEpitopeBinningPackageLicenseCheckedOut => IsLicenseCheckedOut(License.EpitopeBinningPackage);
        private static bool IsGxPLicenseCheckedOut => IsLicenseCheckedOut(License.GxpPackage);
        private static bool IsDataIntegrationLicenseCheckedOut => IsLicenseCheckedOut(License.DataIntegration);
        private static bool IsMachineLearningLicenseCheckedOut => IsLicenseCheckedOut(License.MachineLearning);


        /// <summary>
        /// Both helpers look the key up in their table first, which throws KeyNotFoundException for
        /// an unlisted license, and then read the value from the file.
        /// </summary>
        private static bool IsLicenseAvailable(License license)
        {
            return ConfigTextFileHandler.GetBoolConfigValue(LicenseToAvailableLicenseKeyDictionary[license], LicenseServerMockConfigFileFullPath);
        }

        private static bool IsLicenseCheckedOut(License license)
        {
            return ConfigTextFileHandler.GetBoolConfigValue(LicenseToCheckedOutLicenseKeyDictionary[license], LicenseServerMockConfigFileFullPath);
        }

        /// <summary>
        /// This overload and the two methods below report success without reading or writing the
        /// file.
        /// </summary>
        public bool CheckOutLicenses()
        {
            return true;
        }
        public bool SaveConfig(List<License> licenses)
        {
            return true;
        }
        public bool ConnectedToServer()
        {
            return true;
        }
    }
}
