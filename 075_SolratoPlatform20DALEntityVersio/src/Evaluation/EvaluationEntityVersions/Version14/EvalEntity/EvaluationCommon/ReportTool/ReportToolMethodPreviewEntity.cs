using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.ReportTool
{
    /// <summary>
    /// Version is either a real preview version or one of the negative markers below. -1 means no
    /// settings have been defined and -2 means no preview is available.
    /// </summary>
    public class ReportToolMethodPreviewEntity
    {
        public const int NoSettingsDefinedVersion = -1;
        public const int NoPreviewAvailableVersion = -2;
        /// <summary>
        /// Version number is used to compare imported method with a version present in Evaluation.
        /// </summary>
        public int Version { get; set; }

        public List<ReportToolMethodPreviewSectionEntity> Data { get; set; }
    }
}
