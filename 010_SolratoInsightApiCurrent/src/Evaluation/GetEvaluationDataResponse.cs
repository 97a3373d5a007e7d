/*
 * Response carrying a status, the exported evaluation root and an error text.
 */
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects;

namespace Solrato.Insight.Api.Current.Evaluation
{
  public sealed class GetEvaluationDataResponse
  {
    public EvaluationRequestResult Status { get; set; }

    public EvaluationExportRoot EvaluationExportRoot { get; set; }

    public string Error { get; set; }
  }
}
