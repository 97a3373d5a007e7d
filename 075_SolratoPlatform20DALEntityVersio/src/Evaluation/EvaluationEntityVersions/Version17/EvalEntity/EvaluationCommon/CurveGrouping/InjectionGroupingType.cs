/*
 * Five injection grouping kinds, numbered 0 to 4; VariableInjection is 0, the default.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.CurveGrouping
{
    public enum InjectionGroupingType
    {
        VariableInjection,
        ResponseInjection,
        PrimaryAntibodyInjection,
        SecondaryAntibodyInjection,
        AntigenInjection
    }
}
