/*
 * Lists whether a fit parameter is fixed, fitted locally or fitted globally.
 */
namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels
{
    public enum ParameterFitPublic
    {
        Fixed,
        FitLocal,
        FitGlobal
    }
}
