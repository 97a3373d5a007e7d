/*
 * Holds one preview section's name and its ordered parameter rows.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.ReportDataExport.Template
{
    public class ReportToolMethodPreviewSectionModel
    {
        public string Section { get; set; }

        /// <summary>
        /// Created empty in the constructor with no setter, so it is never null and callers fill it
        /// in place.
        /// </summary>
        public List<ReportToolMethodPreviewParameterModel> Parameters { get; }

        public ReportToolMethodPreviewSectionModel()
        {
            Parameters = new List<ReportToolMethodPreviewParameterModel>();
        }
    }
}
