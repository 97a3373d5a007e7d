/*
 * Fit model messages with codes from 0 to 9; None is 0 and the default, and codes 7 to 9 are the
 * three-concentration requirements for all curves, each Rmax and each cycle.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.KineticsAffinity.FitModels
{
    public enum FitModelMessageDal
    {
        None = 0,
        InitialValueMissing = 1,
        CalculationError = 2,
        NoCurvesIncluded = 3,
        TooManyParameters = 4,
        TooManyCurves = 5,
        TooManyIterations = 6,
        ThreeConcentrationsRequired = 7,
        ThreeConcentrationsRequiredForEachRmax = 8,
        ThreeConcentrationsRequiredForEachCycle = 9
    }
}
