/*
 * Fit types; None comes last at 2, so the default value is Linear.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Enums
{
    public enum FitTypeDal
    {
        Linear,
        Polynomial,
        None
    }
}
