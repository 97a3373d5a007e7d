/*
 * Four fit model kinds, 0 to 3; Expression is 0 and the default.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.KineticsAffinity.FitModels
{
    public enum ModelTypeDal
    {
        Expression,         //Math Expression Parser
        DLL,
        ODE,
        RIODE
    }
}
