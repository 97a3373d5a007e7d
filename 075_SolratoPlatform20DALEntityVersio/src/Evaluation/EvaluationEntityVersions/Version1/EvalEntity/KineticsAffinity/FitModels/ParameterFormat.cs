/*
 * Parameter formats coded 0 to 5; Unknown, at 0, is the default.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.KineticsAffinity.FitModels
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
