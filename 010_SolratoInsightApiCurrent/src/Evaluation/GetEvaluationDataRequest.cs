/*
 * Request for evaluation data, naming the evaluation by an optional id and path segments, with
 * flags to include run data and exclude chart data.
 */
using System;
using System.Collections.Generic;

namespace Solrato.Insight.Api.Current.Evaluation
{
  public sealed class GetEvaluationDataRequest
  {
    public Guid? EvaluationId { get; set; }

    public IList<string> PathToEvaluation { get; set; }

    public bool IsIncludeRunData { get; set; }

    public bool IsExcludeChartData { get; set; }
  }
}
