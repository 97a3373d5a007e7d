/*
 * Codes fit model messages: None at 0, then failures such as a missing initial value, too many
 * parameters, curves or iterations, or too few concentrations.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.KineticsAffinity.FitModels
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
