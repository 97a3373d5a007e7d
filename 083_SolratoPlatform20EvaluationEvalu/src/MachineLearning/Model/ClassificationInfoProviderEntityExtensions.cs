/*
 * Resolves the user-defined name of one classification type, using an entity already in hand when
 * it belongs to the requested model and otherwise asking the classification info provider.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.MachineLearning;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Interfaces;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Model
{
    public static class ClassificationInfoProviderEntityExtensions
    {
        /// <summary>
        /// If <paramref name="entity"/> is supplied and matches the model, uses entity.
        /// Otherwise, uses <see cref="IClassificationInfoProvider"/>.
        /// </summary>
        public static string GetUserDefinedNameFromEntityOrCacheOrDatabase(this IClassificationInfoProvider classificationInfoProvider, Guid predictionModelId, PredictionModelClassificationType externalClassificationType, [AllowNull] ClassificationInfoEntity entity)
        {
            // An entity for a different model is ignored and the provider is used instead.
            if (entity != null && entity.PredictionModelId == predictionModelId)
            {
                // The entity stores the type as an int, so the enum is cast for the comparison.
                var classificationName = entity.ClassificationNames.FirstOrDefault(n => n.ClassificationType == (int) externalClassificationType);

                // When the entity matches the model but has no name for this type, the result is
                // null and the provider is not consulted.
                return classificationName?.UserDefinedName;
            }

            return classificationInfoProvider.GetClassificationInfoFromCacheOrDatabase(predictionModelId, externalClassificationType)?.UserDefinedName;
        }
    }
}
