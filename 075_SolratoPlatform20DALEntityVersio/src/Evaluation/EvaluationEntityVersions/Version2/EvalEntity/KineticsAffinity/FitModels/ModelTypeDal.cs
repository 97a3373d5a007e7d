/*
 * Four model types valued 0 to 3; Expression is the default.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.KineticsAffinity.FitModels
{
    public enum ModelTypeDal
    {
        Expression,
        DLL,
        ODE,
        RIODE
    }
}
