/*
 * Which setting of a fitted parameter is meant: fit mode or initial value.
 */
namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Parameters
{
    public enum FittedParameterSettingsType
    {
        FitMode,
        InitialValue,
    }
}
