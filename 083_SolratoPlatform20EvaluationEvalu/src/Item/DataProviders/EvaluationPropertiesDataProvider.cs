/*
 * Exposes the evaluation metadata, published version model and run metadata of one EvaluationData
 * as read-only properties.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Item.DataProviders
{
  public class EvaluationPropertiesDataProvider : IEvaluationPropertiesDataProvider
  {
    private readonly EvaluationData _evaluationData;

    public EvaluationPropertiesDataProvider(EvaluationData evaluationData)
    {
      _evaluationData = evaluationData;
    }

    public EvaluationMetadata EvaluationMetadata => _evaluationData.EvaluationMetadata;
    /// <summary>
    /// These two properties call methods on the data, so each read invokes the method again instead
    /// of reusing an earlier result.
    /// </summary>
    public PublishedVersionModel PublishedVersionModel => _evaluationData.PublishedVersionModel();
    public IEnumerable<RunMetadataModel> RunMetadataModels => _evaluationData.RunMetadataModels();
  }
}
