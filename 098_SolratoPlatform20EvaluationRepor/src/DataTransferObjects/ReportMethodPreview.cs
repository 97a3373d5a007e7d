/*
 * Carries a versioned method preview as a list of named sections, each holding parameters that map
 * one key to several values.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects
{
    public class ReportMethodPreview
    {
        public int Version { get; set; }
        public List<ReportMethodPreviewSection> Data { get; set; }
    }
}
