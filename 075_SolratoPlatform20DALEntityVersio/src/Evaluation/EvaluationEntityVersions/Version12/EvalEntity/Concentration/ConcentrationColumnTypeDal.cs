/*
 * Names the concentration result columns, including normalization factor, run and cycle, from
 * CalibrationCurve at 0 to AverageComparedToExpected at 10.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Concentration
{
	public enum ConcentrationColumnTypeDal
	{
		CalibrationCurve = 0,
		CalculatedConcentration = 1,
        MeasuredConcentration = 2,
        MeasuredResponse = 3,
        AverageCalculatedConcentration = 4,
        CV = 5,
		ComparedToExpected = 6,
        NormalizationFactor = 7,
        NormalizationRun = 8,
        NormalizationCycle = 9,
        AverageComparedToExpected = 10,
    }
}
