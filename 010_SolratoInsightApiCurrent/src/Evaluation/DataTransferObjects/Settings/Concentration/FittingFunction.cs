/*
 * Concentration fitting function: FourParameter (0, the default) or Linear.
 */
namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.Concentration
{
    public enum FittingFunction
    {
        FourParameter,
        Linear
    }
}
