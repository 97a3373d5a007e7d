/*
 * Eight mapping targets for a fit parameter: None at 0, then seven targets valued 1 to 7, with
 * Flow last.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.KineticsAffinity.FitModels
{
    public enum MapParameterTo
    {
        None,
        InjectionStartTime,
        InjectionStopTime,
        TimeOfFirstPointAfterInjectionStop,
        YMaxAfterInjectionStop,
        MolarConcentration,
        MW,
        Flow
    }
}
