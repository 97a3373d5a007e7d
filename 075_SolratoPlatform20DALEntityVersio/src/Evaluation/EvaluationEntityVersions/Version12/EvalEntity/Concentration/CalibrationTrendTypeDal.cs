/*
 * Codes the trend fit outcome; members have no explicit numbers and take 0 to 3 by order, so
 * reordering them renumbers them.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Concentration
{
	public enum CalibrationTrendTypeDal
	{
		NoFitPerformed,
		SecondDegreePolynomialFitSuccessful,
		LinearRegressionFitSuccessful,
		CalculationError
	}
}
