/*
 * Fit model messages; None is 0 and the default, followed by error and requirement messages up to
 * Canceled at 10.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.FitModels
{
    public enum FitModelMessageDal
    {
        None,
        InitialValueMissing,
        CalculationError,
        NoCurvesIncluded,
        TooManyParameters,
        TooManyCurves,
        TooManyIterations,
        ThreeConcentrationsRequired,
        ThreeConcentrationsRequiredForEachRmax,
        ThreeConcentrationsRequiredForEachCycle,
        Canceled
    }
}
