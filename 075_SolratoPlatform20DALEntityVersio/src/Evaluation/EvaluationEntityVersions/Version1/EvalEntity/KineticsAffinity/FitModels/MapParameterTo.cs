/*
 * Mapping targets coded 0 to 7; None is 0, injection timings take 1 to 3, then come YMax,
 * concentration, MW and Flow.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.KineticsAffinity.FitModels
{
    public enum MapParameterTo
    {
        None = 0,
        InjectionStartTime = 1,
        InjectionStopTime = 2,
        TimeOfFirstPointAfterInjectionStop = 3,
        YMaxAfterInjectionStop = 4,
        MolarConcentration = 5,
        MW = 6,
        Flow = 7
    }
}
