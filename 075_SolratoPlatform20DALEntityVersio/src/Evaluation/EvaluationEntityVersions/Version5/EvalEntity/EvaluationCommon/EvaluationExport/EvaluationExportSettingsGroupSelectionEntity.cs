/*
 * One group's entry in an export's group selection: the group key, whether the group is exported,
 * and whether it was rejected in the evaluation.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.EvaluationCommon.EvaluationExport
{
    public class EvaluationExportSettingsGroupSelectionEntity
    {
        public string GroupKey { get; set; }

        public bool IsIncluded { get; set; }

        public bool IsRejectedInEvaluation { get; set; }
    }   
}
