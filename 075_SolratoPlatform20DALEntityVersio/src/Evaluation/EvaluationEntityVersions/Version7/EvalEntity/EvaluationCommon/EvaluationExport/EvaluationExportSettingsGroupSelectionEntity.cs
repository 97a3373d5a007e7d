/*
 * Selection state for one group in an export: its key, whether it is included, and whether it was
 * rejected in evaluation.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon.EvaluationExport
{
    public class EvaluationExportSettingsGroupSelectionEntity
    {
        public string GroupKey { get; set; }
        public bool IsIncluded { get; set; }
        public bool IsRejectedInEvaluation { get; set; }
    }
}
