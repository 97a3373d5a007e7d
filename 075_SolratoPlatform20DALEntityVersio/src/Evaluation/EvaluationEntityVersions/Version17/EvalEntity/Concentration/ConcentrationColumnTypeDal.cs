/*
 * Eleven concentration table column kinds, numbered 0 to 10 by declaration order; inserting a
 * member shifts the number of every member after it.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Concentration
{
    public enum ConcentrationColumnTypeDal
    {
        CalibrationCurve,
        CalculatedConcentration,
        MeasuredConcentration,
        MeasuredResponse,
        AverageCalculatedConcentration,
        CV,
        ComparedToExpected,
        NormalizationFactor,
        NormalizationRun,
        NormalizationCycle,
        AverageComparedToExpected
    }
}
