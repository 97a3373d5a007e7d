/*
 * Records, for each group key, whether the group is exported and whether the evaluation rejected
 * it.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.EvaluationExport
{
    public class EvaluationExportSettingsGroupSelectionEntity
    {
        public string GroupKey { get; set; }
        public bool IsIncluded { get; set; }
        public bool IsRejectedInEvaluation { get; set; }
    }
}
