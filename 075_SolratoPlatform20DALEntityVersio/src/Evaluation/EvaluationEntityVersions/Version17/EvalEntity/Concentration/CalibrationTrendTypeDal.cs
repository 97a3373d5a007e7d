/*
 * Four outcomes of a calibration trend fit, numbered 0 to 3; NoFitPerformed is 0 and thus the
 * default.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Concentration
{
    public enum CalibrationTrendTypeDal
    {
        NoFitPerformed,
        SecondDegreePolynomialFitSuccessful,
        LinearRegressionFitSuccessful,
        CalculationError
    }
}
