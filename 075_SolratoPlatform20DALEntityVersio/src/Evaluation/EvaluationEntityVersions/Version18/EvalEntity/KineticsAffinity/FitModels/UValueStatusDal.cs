/*
 * Calculation status: NotCalculated (0, the default), then failed, then successful.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.KineticsAffinity.FitModels
{
    public enum UValueStatusDal
    {
        NotCalculated,
        CalculationFailed,
        CalculationSuccessful
    }
}
