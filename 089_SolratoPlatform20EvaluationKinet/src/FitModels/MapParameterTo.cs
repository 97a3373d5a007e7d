/*
 * Lists the curve or sample quantities a fit parameter can be mapped to, or None.
 */
namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels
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
