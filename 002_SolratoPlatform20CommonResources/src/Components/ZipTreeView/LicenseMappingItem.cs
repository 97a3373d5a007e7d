/*
 * One license mapping row: an archive file path and the license names that unlock it, appended in
 * column order during parsing. ReplaceLicense stores the caller's list itself.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Common.Resources.Components.ZipTreeView
{
    public class LicenseMappingItem
    {
        public LicenseMappingItem(string filePath)
        {
            FilePath = filePath;
            Licenses = new List<string>();
        }

        public void AddLicense(string licenseName)
        {
            Licenses.Add(licenseName);
        }

        public void ReplaceLicense(List<string> licenseName)
        {
            Licenses = licenseName;
        }
        public string FilePath { get; private set; }
        public List<string> Licenses { get; private set; }
    }
}
