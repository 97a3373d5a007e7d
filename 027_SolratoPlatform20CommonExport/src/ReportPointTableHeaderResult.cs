/*
 * Bundles a report point table builder with two string-to-string dictionaries for cycle and curve
 * metadata keys, all set only through the constructor.
 */
using System.Collections.Generic;
using System.Text;

namespace Solrato.Platform20.Common.Export
{
    public class ReportPointTableHeaderResult
    {
        public StringBuilder ReportPointTable { get; private set; }
        public Dictionary<string, string> CycleMetadataKeys { get; private set; }
        public Dictionary<string, string> CurveMetadataKeys { get; private set; }

        /// <summary>
        /// Stores the given references as they are, with no copying or null checks.
        /// </summary>
        public ReportPointTableHeaderResult(StringBuilder reportPointTable, Dictionary<string, string> cycleMetadataKeys, Dictionary<string, string> curveMetadataKeys)
        {
            ReportPointTable = reportPointTable;
            CycleMetadataKeys = cycleMetadataKeys;
            CurveMetadataKeys = curveMetadataKeys;
        }
    }
}
