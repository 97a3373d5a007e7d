/*
 * Parameter mapping targets numbered from 0 with None as the default, followed by injection
 * timing, a post-stop maximum, concentration, MW and Flow.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.KineticsAffinity.FitModels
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
