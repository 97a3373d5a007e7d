/*
 * Three calibration curve choices with implicit values 0 to 2; Preceding is the default.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Concentration
{
    public enum CalibrationCurveTypeDal
    {
        Preceding,
        Average,
        Trends
    }
}
