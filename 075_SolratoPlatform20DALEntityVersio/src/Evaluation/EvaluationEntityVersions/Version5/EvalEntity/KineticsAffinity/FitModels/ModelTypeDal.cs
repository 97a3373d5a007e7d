/*
 * Form of a fit model: Expression, DLL, ODE or RIODE; Expression is zero.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.KineticsAffinity.FitModels
{
    public enum ModelTypeDal
    {
        Expression,
        DLL,
        ODE,
        RIODE,
    }
}
