/*
 * Pairs the result of loading an evaluation with the audit trail logger used for that evaluation,
 * so both travel together as one value. The constructor stores both as given, without null checks,
 * and neither can be replaced afterwards.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces
{
  public class LoadEvaluationResponse
  {
    public LoadEvaluationResult LoadEvaluationResult { get; }
    public IAuditTrailLogger EvaluationAuditTrailLogger { get; }

    public LoadEvaluationResponse(LoadEvaluationResult loadEvaluationResult, IAuditTrailLogger evaluationAuditTrailLogger)
    {
      LoadEvaluationResult = loadEvaluationResult;
      EvaluationAuditTrailLogger = evaluationAuditTrailLogger;
    }
  }
}
