/*
 * Parameter display formats 0 to 5; Unknown is 0, so an unset field reads Unknown.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.KineticsAffinity.FitModels
{
    public enum ParameterFormat
    {
        Unknown,
        Fitted,
        Time,
        Response,
        User,
        StdErr
    }
}
