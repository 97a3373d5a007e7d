/*
 * One group's export choice: a group key, whether the group is exported, and whether it was
 * rejected during evaluation.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.EvaluationExport
{
    public class EvaluationExportSettingsGroupSelectionEntity
    {
        public string GroupKey { get; set; }
        public bool IsIncluded { get; set; }
        public bool IsRejectedInEvaluation { get; set; }
    }
}
