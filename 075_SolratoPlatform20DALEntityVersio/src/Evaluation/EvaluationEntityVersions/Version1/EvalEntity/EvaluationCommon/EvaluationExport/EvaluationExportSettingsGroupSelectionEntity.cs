/*
 * Records one group's export choice: its group key, whether it is included, and whether it was
 * rejected in the evaluation.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.EvaluationExport
{
    public class EvaluationExportSettingsGroupSelectionEntity
    {
        public string GroupKey { get; set; }

        public bool IsIncluded { get; set; }

        public bool IsRejectedInEvaluation { get; set; }
    }
}
