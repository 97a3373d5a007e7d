/*
 * Column source that reads one injection variable, chosen by variable type, for the injection
 * given by its type and index.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveInjection;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Table
{
    public class InjectVariableSourceEntity : CurveSourceEntity
    {
        public InjectionTypeAndIndexEntity Inject { get; set; }

        public InjectVariableTypeDal InjectVariable { get; set; }
    }
}
