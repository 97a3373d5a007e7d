/*
 * Looks up classification info for a prediction model ID, either the single entry for one
 * classification type or all entries. The method names say the data comes from a cache or the
 * database.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using System;
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Interfaces
{
    public interface IClassificationInfoProvider
    {
        ClassificationInfoModel GetClassificationInfoFromCacheOrDatabase(Guid predictionModelId, PredictionModelClassificationType externalClassificationType);
        IReadOnlyList<ClassificationInfoModel> GetAllClassificationInfoFromCacheOrDatabase(Guid predictionModelId);
    }
}
