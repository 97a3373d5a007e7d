/*
 * Column source for a user-defined variable. The variable is named by Name within an injection
 * given by type and index, and it has a numeric flag.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Table
{
    using CurveInjection;
    
    public class UserDefinedVariableSourceEntity : CurveSourceEntity
    {
        public InjectionTypeAndIndexEntity InjectionTypeAndIndexModel { get; set; }
        public string Name { get; set; }
        public bool IsNumeric { get; set; }
    }
}
