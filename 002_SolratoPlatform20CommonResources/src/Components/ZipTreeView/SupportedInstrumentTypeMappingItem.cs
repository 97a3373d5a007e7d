/*
 * One row of the supported instrument type mapping: an archive file path and the instrument type
 * names it applies to, appended in column order while DefaultMethodHandler parses the file.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Common.Resources.Components.ZipTreeView
{
    public class SupportedInstrumentTypeMappingItem
    {
        public SupportedInstrumentTypeMappingItem(string filePath)
        {
            FilePath = filePath;
            SupportedInstrumentTypes = new List<string>();
        }

        public void AddSupportedInstrumentType(string instrumentTypeName)
        {
            SupportedInstrumentTypes.Add(instrumentTypeName);
        }
        public string FilePath { get; private set; }
        public List<string> SupportedInstrumentTypes { get; private set; }
    }
}
