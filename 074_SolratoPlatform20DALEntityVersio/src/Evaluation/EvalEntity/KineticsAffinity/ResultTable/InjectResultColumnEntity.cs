/*
 * Result table column whose values come from the injection variable source it holds.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.ResultTable
{
    public class InjectResultColumnEntity : ResultColumnEntity
    {
        public InjectVariableSourceEntity InjectVariable { get; set; }
    }
}
