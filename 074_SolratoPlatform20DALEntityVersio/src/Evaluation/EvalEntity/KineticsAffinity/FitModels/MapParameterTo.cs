/*
 * Sources a fit model parameter can be mapped to, from None 0 through Flow 7.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.FitModels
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
