/*
 * Names the reasons a chart may be empty; None is zero, the default value.
 */
namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels
{
    public enum ChartEmptyReason
    {
        None = 0,
        NoSensorgrams = 1,
        NoIncludedSensorgrams = 2,
        NoIncludedSensorgramsWithConcentration = 3
    }
}
