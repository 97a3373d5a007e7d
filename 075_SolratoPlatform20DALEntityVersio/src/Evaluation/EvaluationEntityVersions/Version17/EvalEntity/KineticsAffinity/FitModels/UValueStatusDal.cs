/*
 * UValue calculation status; NotCalculated is 0, so it is the default.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.KineticsAffinity.FitModels
{
    public enum UValueStatusDal
    {
        NotCalculated,
        CalculationFailed,
        CalculationSuccessful,
    }
}
