/*
 * One group's export choice, keyed by group key, with an include flag and a rejected-in-evaluation
 * flag.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.EvaluationExport {
    public class EvaluationExportSettingsGroupSelectionEntity {
        public string GroupKey { get; set; }
        public bool IsIncluded { get; set; }
        public bool IsRejectedInEvaluation { get; set; }
    }
}
