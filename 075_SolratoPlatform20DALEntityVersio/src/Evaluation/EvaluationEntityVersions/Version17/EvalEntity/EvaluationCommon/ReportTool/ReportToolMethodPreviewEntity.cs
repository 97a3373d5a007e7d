/*
 * A method preview made of sections, each holding key and value string parameters, and tagged with
 * a version number.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.ReportTool {
    public class ReportToolMethodPreviewEntity {

        /// <summary>
        /// Negative versions are reserved as markers: -1 when no settings are defined and -2 when
        /// no preview is available.
        /// </summary>
        public const int NoSettingsDefinedVersion = -1;
        public const int NoPreviewAvailableVersion = -2;

        public int Version { get; set; }
        public List<ReportToolMethodPreviewSectionEntity> Data { get; set; }
    }

    public class ReportToolMethodPreviewParameterEntity {
        public string Key { get; set; }
        public string Value { get; set; }
    }

    public class ReportToolMethodPreviewSectionEntity {
        public string Section { get; set; }
        public List<ReportToolMethodPreviewParameterEntity> Parameters { get; set; }
    }
}
