/*
 * Result status levels from None (0) through High (4).
 */
namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Charts
{
    public enum ResultStatusType
    {
        None,
        Inform,
        Success,
        Medium,
        High
    }
}
