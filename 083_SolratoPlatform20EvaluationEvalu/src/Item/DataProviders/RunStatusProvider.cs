/*
 * Reports whether any opened run is still running by reading the flag of the EvaluationData given
 * at construction, re-read on every access.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Item.DataProviders
{
  public class RunStatusProvider : IRunStatusProvider
  {
    private readonly EvaluationData _evaluationData;

    public RunStatusProvider(EvaluationData evaluationData)
    {
      _evaluationData = evaluationData;
    }

    public bool IsAnyOpenedRunRunning => _evaluationData.IsAnyOpenedRunRunning;
  }
}
