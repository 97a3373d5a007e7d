/*
 * Lists the kinds of fitted parameter; Value is pinned to zero, so it is the default.
 */
namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Parameters
{
    public enum FittedParameterType
    {
        Value = 0,
        Tvalue,
        StandardError
    }
}
