/*
 * Returns classification info for a prediction model by loading all of that model's entries from
 * the data manager on first request and keeping them in a per-instance dictionary keyed by model
 * id. Both public methods go through GetInfoDictionary, so whichever runs first fills the cache,
 * and later calls for the same id are answered from it. A single-type lookup falls back to an
 * empty model for the requested type, while the list lookup returns every stored entry ordered by
 * ClassificationIndex.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Interfaces;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Model
{
    /// <summary>
    /// Shall not be used directly, instead see <see cref="IClassificationInfoProvider"/>.
    /// </summary>
    public sealed class ClassificationInfoProvider : IClassificationInfoProvider
    {
        private readonly IMachineLearningForEvaluationItemDataManager _dataManager;
        /// <summary>
        /// Entries are only ever added, never removed or refreshed, so this instance keeps the
        /// first loaded state of each model.
        /// </summary>
        private readonly IDictionary<Guid, IReadOnlyDictionary<PredictionModelClassificationType, ClassificationInfoModel>> _cache;

        public ClassificationInfoProvider(IMachineLearningForEvaluationItemDataManager dataManager)
        {
            _dataManager = dataManager;
            _cache = new Dictionary<Guid, IReadOnlyDictionary<PredictionModelClassificationType, ClassificationInfoModel>>();
        }

        public ClassificationInfoModel GetClassificationInfoFromCacheOrDatabase(Guid predictionModelId, PredictionModelClassificationType externalClassificationType)
        {
            var infoDictionary = GetInfoDictionary(predictionModelId);

            if (!TryGetInfoFromDictionary(infoDictionary, externalClassificationType, out var info))
            {
                // A type the model has no entry for yields an empty model for that type rather
                // than failing.
                return ClassificationInfoModel.CreateEmpty(externalClassificationType);
            }

            return info;
        }

        public IReadOnlyList<ClassificationInfoModel> GetAllClassificationInfoFromCacheOrDatabase(Guid predictionModelId)
        {
            // Entries are sorted by ClassificationIndex, so entries loaded with indexes 2, 0, 1
            // come back as 0, 1, 2; a model with no entries gives an empty array.
            return GetInfoDictionary(predictionModelId).Select(p => p.Value).OrderBy(i => i.ClassificationIndex).ToArray();
        }

        private IReadOnlyDictionary<PredictionModelClassificationType, ClassificationInfoModel> GetInfoDictionary(Guid predictionModelId)
        {
            // A cache miss is the only path to the database, which keeps the Add in
            // GetDictionaryFromDatabaseAndAddToCache from seeing an existing key.
            if (!TryGetDictionaryFromCache(predictionModelId, out var infoDictionary))
            {
                return GetDictionaryFromDatabaseAndAddToCache(predictionModelId);
            }

            return infoDictionary;
        }

        private bool TryGetDictionaryFromCache(Guid predictionModelId, out IReadOnlyDictionary<PredictionModelClassificationType, ClassificationInfoModel> infoDictionary)
        {
            return _cache.TryGetValue(predictionModelId, out infoDictionary);
        }

        private IReadOnlyDictionary<PredictionModelClassificationType, ClassificationInfoModel> GetDictionaryFromDatabaseAndAddToCache(Guid predictionModelId)
        {
            // ToDictionary throws if the data manager returns two entries with the same
            // ClassificationType, and in that case nothing is cached for the model.
            var infoDictionary = _dataManager.GetClassificationInfo(predictionModelId).ToDictionary(c => c.ClassificationType, c => c);
            _cache.Add(predictionModelId, infoDictionary);
            return infoDictionary;
        }

        private static bool TryGetInfoFromDictionary(IReadOnlyDictionary<PredictionModelClassificationType, ClassificationInfoModel> infoDictionary, PredictionModelClassificationType externalClassificationType, out ClassificationInfoModel classificationInfo)
        {
            return infoDictionary.TryGetValue(externalClassificationType, out classificationInfo);
        }
    }
}
