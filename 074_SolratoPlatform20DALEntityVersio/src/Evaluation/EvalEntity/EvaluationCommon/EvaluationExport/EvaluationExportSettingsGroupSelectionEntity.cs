/*
 * Export choice for one group keyed by GroupKey: whether the group is included and whether it was
 * rejected in the evaluation.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport
{
    public class EvaluationExportSettingsGroupSelectionEntity
    {
        public string GroupKey { get; set; }

        public bool IsIncluded { get; set; }

        public bool IsRejectedInEvaluation { get; set; }
    }
}
