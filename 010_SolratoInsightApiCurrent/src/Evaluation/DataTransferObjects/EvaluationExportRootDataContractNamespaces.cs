/*
 * Holds the CLR namespace string used as the root for evaluation export data contracts.
 */
namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects
{
    public static class EvaluationExportRootDataContractNamespaces
    {
        /// <summary>
        /// A const is copied into every caller at build time, so changing it requires those callers
        /// to be rebuilt.
        /// </summary>
        public const string ClrNamespaceRoot =
            "Solrato.Insight.Api.Current.Evaluation.DataTransferObjects";
    }
}
