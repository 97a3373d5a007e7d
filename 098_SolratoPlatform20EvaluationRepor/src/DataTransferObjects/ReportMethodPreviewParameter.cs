/*
 * Pairs one parameter key with a list of string values; ReportMethodPreviewSection collects these
 * in its Parameters list.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects
{
    public class ReportMethodPreviewParameter
    {
        public string Key { get; set; }
        public List<string> Value { get; set; }
    }
}
