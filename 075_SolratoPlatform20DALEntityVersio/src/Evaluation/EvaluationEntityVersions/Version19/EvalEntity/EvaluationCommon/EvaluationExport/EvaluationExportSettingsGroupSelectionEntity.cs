/*
 * Names one group by key for export, with flags for whether it is included and whether it was
 * rejected in the evaluation.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.EvaluationExport
{
    public class EvaluationExportSettingsGroupSelectionEntity
    {
        public string GroupKey
        {
            get;
            set;
        }

        public bool IsIncluded
        {
            get;
            set;
        }

        public bool IsRejectedInEvaluation
        {
            get;
            set;
        }
    }
}
