/*
 * Names the result column whose values supply data labels; it may be any ResultColumnEntity
 * subclass, or null.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.ResultTable;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.Settings
{
    public class DataLabelsEntity
    {
        public ResultColumnEntity SelectedDataLabelSource { get; set; }
    }
}
