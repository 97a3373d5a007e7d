/*
 * Curve alignment choice: none, at injection, or at a report point.
 */
namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings
{
    public enum AlignmentType
    {
        NoAlignment,
        InjectionAlignment,
        ReportPointAlignment
    }
}
