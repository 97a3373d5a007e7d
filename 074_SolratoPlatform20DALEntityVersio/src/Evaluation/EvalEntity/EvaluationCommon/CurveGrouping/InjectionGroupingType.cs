/*
 * Injection roles used for grouping, from VariableInjection at 0 to AntigenInjection at 4.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping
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
