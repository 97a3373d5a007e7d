/*
 * Loads a zip archive's entries as text and decides which of them are offered, using two
 * tab-separated mapping files found in the archive. The constructor walks the entries in FullName
 * order. It parses the license and instrument type mappings and keeps every other non-empty entry
 * that passes the caller's filter. It then keeps, once and for the handler's lifetime, only the
 * entries whose license row names an available feature. Each read of AvailableDefaultMethods
 * narrows that set by the provider's currently selected instrument types and stores the result,
 * which HasChanges later compares against a fresh query.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Solrato.Platform20.Common.FeatureManagement;

namespace Solrato.Platform20.Common.Resources.Components.ZipTreeView
{
    public class DefaultMethodHandler
    {
        private const string LicenseMappingFileName = "LicenseMapping.txt";
        private const string SupportedInstrumentTypeMappingFileName = "SupportedInstrumentTypeMapping.txt";
        /// <summary>
        /// Filtered archive entries with their full text, in FullName order.
        /// </summary>
        private readonly List<FileEntry> _fileEntries;
        private List<LicenseMappingItem> _licenseFileContent;
        private List<SupportedInstrumentTypeMappingItem> _supportedInstrumentTypeFileContent;
        private readonly IDefaultMethodSelectedInstrumentTypeProvider _selectedInstrumentTypeProvider;
        /// <summary>
        /// License-filtered subset, fixed at construction; the instrument type filter is applied on
        /// top of it per query.
        /// </summary>
        private readonly List<FileEntry> _allAvailableDefaultMethods;
        /// <summary>
        /// Last list handed out by AvailableDefaultMethods. It starts empty, so HasChanges is true
        /// before the first read whenever any method qualifies.
        /// </summary>
        private List<FileEntry> _previousAvailableDefaultMethods;

        protected List<FileEntry> FileEntries => _fileEntries;
        public List<LicenseMappingItem> LicenseFileContent => _licenseFileContent;
        /// <summary>
        /// Counts the entries named like the license mapping. With more than one, only the last in
        /// FullName order ends up in LicenseFileContent.
        /// </summary>
        protected int NumberOfLicenseFiles { get; set; }
        public List<SupportedInstrumentTypeMappingItem> SupportedInstrumentTypeFileContent => _supportedInstrumentTypeFileContent;
        protected int NumberOfSupportedInstrumentTypeFiles { get; set; }

        /// <summary>
        /// Uses a provider that selects no instrument types, which leaves the instrument type
        /// filter off.
        /// </summary>
        public DefaultMethodHandler(IReadOnlyCollection<ZipArchiveEntry> zipEntries,
            IEnumerable<Feature> availableFeatures,
            Predicate<string> fileFilter)
            : this(zipEntries, availableFeatures, fileFilter, DefaultMethodSelectedInstrumentTypeAllProvider.Instance)
        {}

        public DefaultMethodHandler(IReadOnlyCollection<ZipArchiveEntry> zipEntries,
            IEnumerable<Feature> availableFeatures,
            Predicate<string> fileFilter,
            IDefaultMethodSelectedInstrumentTypeProvider selectedInstrumentTypeProvider)
        {
            _selectedInstrumentTypeProvider = selectedInstrumentTypeProvider;
            _previousAvailableDefaultMethods = new List<FileEntry>();
            // ProcessData must fill the entries and license rows before the license filter below
            // can run; the out parameters let it assign the readonly field.
            ProcessData(zipEntries, fileFilter, out _fileEntries, out _licenseFileContent, out _supportedInstrumentTypeFileContent);

            var features = availableFeatures.ToList();
            // Every kept entry needs a row in the license mapping whose path matches its FullName
            // ignoring case, or First throws.
            _allAvailableDefaultMethods = FilterOutAvaiableMethods(LicenseFileContent, FileEntries, features);
        }

        public List<FileEntry> AvailableDefaultMethods
        {
            get
            {
                // Each read re-queries the provider and becomes the new baseline for HasChanges.
                _previousAvailableDefaultMethods = QueryAvailableDefaultMethods();
                return _previousAvailableDefaultMethods;
            }
        }

        /// <summary>
        /// FileEntry does not override Equals, so this compares the two lists by order and instance
        /// identity. Both lists draw their instances from _allAvailableDefaultMethods, so only the
        /// selection changes the result. Reading HasChanges does not move the baseline.
        /// </summary>
        public bool HasChanges =>
            !QueryAvailableDefaultMethods().SequenceEqual(_previousAvailableDefaultMethods);

        private void ProcessData(IReadOnlyCollection<ZipArchiveEntry> zipEntries,
            Predicate<string> fileFilter,
            out List<FileEntry> filePaths,
            out List<LicenseMappingItem> licenseFileContent,
            out List<SupportedInstrumentTypeMappingItem> supportedInstrumentTypeFileContent)
        {
            filePaths = new List<FileEntry>();
            licenseFileContent = null;
            supportedInstrumentTypeFileContent = null;
            // The sort decides which mapping file wins when several share a name, and the order of
            // the file entries.
            foreach (var entity in zipEntries.OrderBy(entity => entity.FullName))
            {
                // The match is on the entry's last segment only, so a mapping file in any folder
                // counts. Mapping files are never added to the file list.
                if (entity.Name.Equals(LicenseMappingFileName, StringComparison.OrdinalIgnoreCase))
                {
                    NumberOfLicenseFiles++;
                    var reader = new StreamReader(entity.Open());
                    string fileAsString = reader.ReadToEnd();
                    licenseFileContent = ParseLicenseFileContent(fileAsString);
                }
                else if (entity.Name.Equals(SupportedInstrumentTypeMappingFileName, StringComparison.OrdinalIgnoreCase))
                {
                    NumberOfSupportedInstrumentTypeFiles++;
                    var reader = new StreamReader(entity.Open());
                    string fileAsString = reader.ReadToEnd();
                    supportedInstrumentTypeFileContent = ParseSupportedInstrumentTypeFileContent(fileAsString);
                }
                else if (entity.Length > 0 && fileFilter(entity.FullName))
                {
                    filePaths.Add(new FileEntry(fullName: entity.FullName, name: entity.Name, file: EntryToString(entity)));
                }
            }
        }

        /// <summary>
        /// Each non-blank line has the form path&lt;TAB&gt;license&lt;TAB&gt;license..., for
        /// example "a/b.xml\tF1\tF2" gives FilePath "a/b.xml" with Licenses F1 and F2.
        /// </summary>
        private static List<LicenseMappingItem> ParseLicenseFileContent(string fileContent)
        {
            var licenseMappingItems = new List<LicenseMappingItem>();
            var rows = fileContent.Split('\n');

            foreach (string item in rows)
            {
                if (string.IsNullOrWhiteSpace(item)) continue;
                licenseMappingItems.Add(GetLicenseRowContent(item));
            }

            return licenseMappingItems;
        }

        private static LicenseMappingItem GetLicenseRowContent(string row)
        {
            // Trim removes the '\r' left by CRLF line endings. Split always yields at least one
            // field, so the first field always creates the item.
            var strings = row.Trim().Split('\t');
            LicenseMappingItem item = null;
            for (int i = 0; i < strings.Length; i++)
            {
                if (i == 0)
                {
                    item = new LicenseMappingItem(strings[i]);
                    continue;
                }
                item?.AddLicense(strings[i]);
            }

            return item;
        }

        /// <summary>
        /// Same line format as the license mapping, with instrument type names after the path.
        /// </summary>
        private static List<SupportedInstrumentTypeMappingItem> ParseSupportedInstrumentTypeFileContent(string fileContent)
        {
            var supportedInstrumentMappingItems = new List<SupportedInstrumentTypeMappingItem>();
            var rows = fileContent.Split('\n');

            foreach (string item in rows)
            {
                if (string.IsNullOrWhiteSpace(item)) continue;
                supportedInstrumentMappingItems.Add(GetSupportedInstrumentTypeRowContent(item));
            }

            return supportedInstrumentMappingItems;
        }

        private static SupportedInstrumentTypeMappingItem GetSupportedInstrumentTypeRowContent(string row)
        {
            var strings = row.Trim().Split('\t');
            SupportedInstrumentTypeMappingItem item = null;
            for (int i = 0; i < strings.Length; i++)
            {
                if (i == 0)
                {
                    item = new SupportedInstrumentTypeMappingItem(strings[i]);
                    continue;
                }
                item?.AddSupportedInstrumentType(strings[i]);
            }

            return item;
        }

        private static List<FileEntry> FilterOutAvaiableMethods(List<LicenseMappingItem> licenseFileContent, List<FileEntry> zipEntries, IList<Feature> availableFeatures)
        {
            var entries = new List<FileEntry>();

            foreach (var zipEntry in zipEntries)
            {
                if (FileShallBeAvailable(licenseFileContent.First(l => l.FilePath.Equals(zipEntry.FullName, StringComparison.OrdinalIgnoreCase)), availableFeatures))
                {
                    entries.Add(zipEntry);
                }
            }
            return entries;
        }

        /// <summary>
        /// Returns on the first license equal, ignoring case, to any feature's FeatureValue text; a
        /// row with no licenses makes the file unavailable.
        /// </summary>
        private static bool FileShallBeAvailable(LicenseMappingItem licenseFile, IList<Feature> availableFeatures)
        {
            foreach (var lic in licenseFile.Licenses)
            {
                foreach (var feature in availableFeatures)
                {
                    if (lic.Equals(feature.FeatureValue.ToString(), StringComparison.OrdinalIgnoreCase))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        private List<FileEntry> QueryAvailableDefaultMethods()
        {
            var selectedInstrumentTypes = _selectedInstrumentTypeProvider.QuerySelectedInstrumentTypes();
            // With no instrument type mapping or an empty selection, the whole license-filtered
            // list is returned as the same instance.
            if (_supportedInstrumentTypeFileContent == null ||
                !selectedInstrumentTypes.Any())
            {
                return _allAvailableDefaultMethods;
            }

            // Keys use case-sensitive comparison, so each available entry needs a row with exactly
            // its FullName, and a repeated path makes ToDictionary throw.
            var supportedMap = _supportedInstrumentTypeFileContent.ToDictionary(s => s.FilePath, s => s);

            // An entry is kept if it shares at least one type with the selection (compared
            // case-sensitively), for example selection X against types X and Y.
            return _allAvailableDefaultMethods.Select(e => new { FileEntry = e, SupportedItem = supportedMap[e.FullName] })
                .Where(p => p.SupportedItem.SupportedInstrumentTypes.Intersect(selectedInstrumentTypes).Any())
                .Select(p => p.FileEntry)
                .ToList();
        }

        /// <summary>
        /// Reads the whole entry as text and disposes the reader, which also closes the entry
        /// stream.
        /// </summary>
        private static string EntryToString(ZipArchiveEntry entry)
        {
            using (var stream = new StreamReader(entry.Open()))
            {
                return stream.ReadToEnd();
            }
        }
    }
}
