/*
 * A method preview is a version number plus a list of sections. The constants -1 and -2 are named
 * Version values for "no settings defined" and "no preview available".
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.ReportTool
{
    using System.Collections.Generic;

    public class ReportToolMethodPreviewEntity
    {
        public const int NoSettingsDefinedVersion = -1;
        public const int NoPreviewAvailableVersion = -2;

        public int Version { get; set; }
        public List<ReportToolMethodPreviewSectionEntity> Data { get; set; }
    }
}
