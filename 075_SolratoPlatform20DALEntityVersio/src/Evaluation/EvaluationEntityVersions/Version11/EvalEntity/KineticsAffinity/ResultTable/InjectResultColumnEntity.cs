/*
 * A result table column whose source is an injection variable, held as an
 * InjectVariableSourceEntity from the common table types.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.KineticsAffinity.ResultTable
{
    public class InjectResultColumnEntity : ResultColumnEntity
    {
        public InjectVariableSourceEntity InjectVariable { get; set; }
    }
}
