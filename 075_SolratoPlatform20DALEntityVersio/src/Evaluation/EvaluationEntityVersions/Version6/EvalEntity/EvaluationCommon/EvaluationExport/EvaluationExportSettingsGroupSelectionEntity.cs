/*
 * Marks one group, by its key, as included in an export and records whether the evaluation
 * rejected it.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.EvaluationExport
{
    /// <summary>
    /// Selection of groups to export.
    /// </summary>
    public class EvaluationExportSettingsGroupSelectionEntity
    {
        public string GroupKey { get; set; }

        public bool IsIncluded { get; set; }

        public bool IsRejectedInEvaluation { get; set; }
    }
}
