/*
 * Column source for one injection variable, given by the injection's type and index and by the
 * variable type.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Table
{
    using CurveInjection;

    public class InjectVariableSourceEntity : CurveSourceEntity
    {
        public InjectionTypeAndIndexEntity Inject { get; set; }
        public InjectVariableTypeDal InjectVariable { get; set; }
    }
}
