/*
 * Names the quantities a model parameter can be mapped to, such as injection start and stop times,
 * molar concentration, MW and flow, with None at 0.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.KineticsAffinity.FitModels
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
