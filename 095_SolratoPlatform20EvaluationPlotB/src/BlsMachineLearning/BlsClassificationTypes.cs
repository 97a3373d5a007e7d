/*
 * Classification categories a curve can carry, with NoClassification and None as two distinct
 * non-class members.
 */
namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.BlsMachineLearning
{
    public enum BlsClassificationTypes
    {
        Binder,
        SlowDissociation,
        BaselineShift,
        BindingToReference,
        Atypical,
        NegativeSlope,
        PositiveSlope,
        SuperStoichiometric,
        NoClassification,
        None
    }
}
