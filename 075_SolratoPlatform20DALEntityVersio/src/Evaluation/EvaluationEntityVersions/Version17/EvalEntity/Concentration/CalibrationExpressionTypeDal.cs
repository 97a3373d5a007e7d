/*
 * Two calibration expression kinds with explicit values; FourParameter, at 0, is the default.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Concentration
{
    public enum CalibrationExpressionTypeDal
    {
        FourParameter = 0,
        LinearRegression = 1
    }
}
