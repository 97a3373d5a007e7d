/*
 * Holds a report tool method preview as a version number and named sections of key-value
 * parameters.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.ReportTool
{
    public class ReportToolMethodPreviewEntity
    {
        /// <summary>
        /// Special values for Version: -1 when no settings are defined, -2 when no preview is
        /// available.
        /// </summary>
        public const int NoSettingsDefinedVersion = -1;
        public const int NoPreviewAvailableVersion = -2;
        public int Version
        { get; set; }

        public List<ReportToolMethodPreviewSectionEntity> Data
        { get; set; }
    }


    public class ReportToolMethodPreviewParameterEntity
    {
        public string Key
        { get; set; }

        public string Value
        { get; set; }
    }

    public class ReportToolMethodPreviewSectionEntity
    {
        public string Section
        { get; set; }

        /// <summary>
        /// Key-value pairs in which each value is held as a string.
        /// </summary>
        public List<ReportToolMethodPreviewParameterEntity> Parameters
        { get; set; }
    }
}
