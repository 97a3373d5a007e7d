/*
 * Lists the injection phases a parameter applies to: always, association only or dissociation
 * only.
 */
namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels
{
    public enum ParameterInjection
    {
        Always,
        OnlyAssociation,
        OnlyDissociation
    }
}
