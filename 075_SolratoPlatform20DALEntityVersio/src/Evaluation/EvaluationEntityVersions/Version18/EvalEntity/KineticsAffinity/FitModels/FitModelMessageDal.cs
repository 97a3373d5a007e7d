/*
 * Fit model outcome codes numbered implicitly from 0 with None as the default; three members state
 * a requirement of three concentrations, and Canceled is last at 10.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.KineticsAffinity.FitModels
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
