/*
 * A column source for a user-defined variable, keyed by injection type and index plus the
 * variable's name, with IsNumeric flagging whether the variable holds numbers.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.CurveInjection;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.Table
{
    public class UserDefinedVariableSourceEntity : CurveSourceEntity
    {
        public InjectionTypeAndIndexEntity InjectionTypeAndIndexModel { get; set; }
        public string Name { get; set; }
        public bool IsNumeric { get; set; }
    }
}
