/*
 * Status codes from a fit model. None is value 0 and is the default. The other members name why a
 * fit failed, such as a calculation error or too few concentrations.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.KineticsAffinity.FitModels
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
        ThreeConcentrationsRequiredForEachCycle
    }
}
