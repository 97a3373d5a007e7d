/*
 * Serializable export choice for one group key, recording whether it is included and whether it
 * was rejected in the evaluation.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.EvaluationExport
{
    [Serializable()]
    public class EvaluationExportSettingsGroupSelectionEntity
    {
        public string GroupKey { get; set; }

        public bool IsIncluded { get; set; }

        public bool IsRejectedInEvaluation { get; set; }
    }
}
