/*
 * Names a parameter's format; Unknown is 0, the value an unset field holds.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.KineticsAffinity.FitModels
{
    public enum ParameterFormat
    {
        Unknown = 0,
        Fitted = 1,
        Time = 2,
        Response = 3,
        User = 4,
        StdErr = 5
    }
}
