/*
 * Column source for a variable of one injection: the injection is given by type and index, and the
 * variable by its inject variable type.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon.CurveInjection;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon.Table
{
    public class InjectVariableSourceEntity : CurveSourceEntity
    {
        public InjectionTypeAndIndexEntity Inject { get; set; }

        public InjectVariableTypeDal InjectVariable { get; set; }

    }
}
