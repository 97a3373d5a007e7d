/*
 * Bundles the evaluation's metadata, its published version model and a sequence of run metadata
 * models behind three read-only properties.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Item.DataProviders
{
    public interface IEvaluationPropertiesDataProvider
    {
        EvaluationMetadata EvaluationMetadata { get; }

        PublishedVersionModel PublishedVersionModel { get; }

        IEnumerable<RunMetadataModel> RunMetadataModels { get; }
    }
}
