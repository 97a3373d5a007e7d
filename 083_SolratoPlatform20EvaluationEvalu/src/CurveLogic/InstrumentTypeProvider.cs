/*
 * Decides whether a run's instrument counts as Series1, looking up the run's metadata through the
 * evaluation data manager set by SetConnections.
 */
using System;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Models;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using InstrumentType = Solrato.Platform20.DAL.Entity.Models.InstrumentType;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic
{
  public class InstrumentTypeProvider : IInstrumentTypeProvider
  {
    private IEvaluationDataManager _evaluationData;

    /// <summary>
    /// Must be called before IsSeries1InstrumentType, which otherwise reads a null field.
    /// </summary>
    public void SetConnections(IEvaluationDataManager evaluationData) => _evaluationData = evaluationData;

    public bool IsSeries1InstrumentType(Guid runId)
    {
      // First throws when no run metadata matches runId. The Prototype value also counts as
      // Series1.
      DataModels.InstrumentType instrumentType = _evaluationData.EvaluationData.RunMetadataModels().First(r => r.RunId.Equals(runId)).InstrumentType;
      return EnumConverter.MapByNameFast<InstrumentType>(instrumentType)
                  .IsSeries1InstrumentType() ||
             instrumentType == DataModels.InstrumentType.Prototype;
    }
  }
}
