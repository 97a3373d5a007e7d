/*
 * Column source for a user-defined variable, identified by injection type and index plus a
 * variable name, with an IsNumeric flag.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.CurveInjection;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.Table
{
    public class UserDefinedVariableSourceEntity :CurveSourceEntity
    {
        public InjectionTypeAndIndexEntity InjectionTypeAndIndexModel { get; set; }

        public string Name { get; set; }

        public bool IsNumeric { get; set; }
    }
}
