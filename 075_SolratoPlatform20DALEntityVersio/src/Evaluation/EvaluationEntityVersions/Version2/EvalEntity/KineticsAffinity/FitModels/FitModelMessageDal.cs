/*
 * Fit model messages with None at 0 and nine problem kinds valued 1 to 9; the three
 * ThreeConcentrationsRequired variants are 7, 8 and 9.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.KineticsAffinity.FitModels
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
    }
}
