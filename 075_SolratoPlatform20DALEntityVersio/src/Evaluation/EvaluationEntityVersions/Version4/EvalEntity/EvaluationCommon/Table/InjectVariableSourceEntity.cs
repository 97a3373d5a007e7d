/*
 * Column source for a variable of one injection, stored as an injection type and index plus an
 * inject variable type.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.CurveInjection;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.Table
{
    public class InjectVariableSourceEntity : CurveSourceEntity
    {
        public InjectionTypeAndIndexEntity Inject { get; set; }
        public InjectVariableTypeDal InjectVariable { get; set; }
    }
}
