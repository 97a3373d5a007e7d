/*
 * Groups the parameters under one section name; ReportMethodPreview holds these sections in its
 * Data list.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects
{
    public class ReportMethodPreviewSection
    {
        public string Section { get; set; }
        public List<ReportMethodPreviewParameter> Parameters { get; set; }
    }
}
