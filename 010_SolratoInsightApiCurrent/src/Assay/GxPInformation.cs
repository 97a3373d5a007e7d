/*
 * Pairs a published procedure version with a regulated evaluation version for one assay item.
 */
namespace Solrato.Insight.Api.Current.Assay
{
    public sealed class GxPInformation
    {
        public PublishedProcedureVersion ProcedureVersion { get; set; }
        public RegulatedEvaluationVersion EvaluationVersion { get; set; }
    }
}
