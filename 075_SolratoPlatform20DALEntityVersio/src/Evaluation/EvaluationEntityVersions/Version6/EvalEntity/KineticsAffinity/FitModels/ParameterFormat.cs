/*
 * Category of a parameter value: Fitted, Time, Response, User, StdErr, or Unknown, the zero
 * default.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.KineticsAffinity.FitModels
{
    public enum ParameterFormat
    {
        Unknown,
        Fitted,
        Time,
        Response,
        User,
        StdErr,
    }
}
