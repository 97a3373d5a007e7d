using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.ReportDataExport.Template
{
    /// <summary>
    /// Version carries either a template version or one of the negative sentinel values below.
    /// </summary>
    public class ReportToolMethodPreviewModel
    {
        /// <summary>
        /// Negative sentinels mark a preview that has no settings or could not be produced.
        /// </summary>
        public const int NoSettingsDefinedVersion = -1;
        public const int NoPreviewAvailableVersion = -2;

        /// <summary>
        /// Contains version of the report tool template that was used to create method preview.
        /// </summary>
        public int Version { get; set; }

        public List<ReportToolMethodPreviewSectionModel> Data { get; }

        public ReportToolMethodPreviewModel()
        {
            Data = new List<ReportToolMethodPreviewSectionModel>();
        }
    }
}
