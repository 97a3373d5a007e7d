/*
 * Result table column whose value comes from an injection variable; it reuses the table's
 * InjectVariableSourceEntity to say which variable.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.KineticsAffinity.ResultTable
{
    public class InjectResultColumnEntity : ResultColumnEntity
    {
        public InjectVariableSourceEntity InjectVariable { get; set; }
    }
}
