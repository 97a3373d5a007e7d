/*
 * Calibration expression: FourParameter (0, the default) or LinearRegression (1).
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Concentration
{
    public enum CalibrationExpressionTypeDal
    {
        FourParameter,
        LinearRegression
    }
}
