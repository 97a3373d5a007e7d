/*
 * Lists the kinds of value a fit parameter can carry, with Unknown first.
 */
namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels
{
    public enum ParameterFormat
    {
        Unknown,
        Fitted,
        Time,
        Response,
        User,
        StandardError,
        Tvalue
    }
}
