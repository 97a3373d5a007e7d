/*
 * Response for run data: a success flag rather than a status, an export root and an error text.
 */
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects;

namespace Solrato.Insight.Api.Current.Evaluation
{
  public sealed class GetRunDataResponse
  {
    public bool Success { get; set; }

    public EvaluationExportRoot EvaluationExportRoot { get; set; }

    public string Error { get; set; }
  }
}
