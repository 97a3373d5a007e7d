/*
 * Names the kind of fit model: Expression, DLL, ODE or RIODE.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.KineticsAffinity.FitModels
{
    public enum ModelTypeDal
    {
        Expression = 0,
        DLL = 1,
        ODE = 2,
        RIODE = 3
    }
}
