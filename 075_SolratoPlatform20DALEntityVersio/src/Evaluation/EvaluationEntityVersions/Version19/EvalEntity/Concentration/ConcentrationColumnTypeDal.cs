/*
 * Concentration table columns numbered implicitly 0 to 10 with CalibrationCurve as the default;
 * AverageComparedToExpected is last at 10, not next to ComparedToExpected at 6.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Concentration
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
