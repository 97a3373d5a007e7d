/*
 * Prediction model data access for an evaluation item: creates an empty model pair, lists models
 * by application type and their versions, reads stored training and model bytes per version, and
 * saves a new version.
 */
using System;
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces
{
    public interface IMachineLearningForEvaluationItemDataManager
    {
        (Guid predictionModelId, Guid predictionModelClonedId) AddEmptyPredictionModels();
        bool IsPredictionModelVersionExisting(Guid id, int version);

        IReadOnlyList<PredictionModelInfoModel> GetPredictionModelsInfo(
            MachineLearningPredictionModelApplicationType applicationType);

        IReadOnlyList<PredictionModelVersionInfoModel> GetPredictionModelVersionsInfo(Guid predictionModelId);
        int GetLatestPredictionModelVersionNumber(Guid predictionModelId);

        /// <summary>
        /// Nested lists: an outer list of byte-array lists, one level deeper than
        /// GetModelByteArrays.
        /// </summary>
        IReadOnlyList<IReadOnlyList<byte[]>> GetTrainingDataByteArrays(Guid predictionModelId, int version);
        IReadOnlyList<byte[]> GetModelByteArrays(Guid predictionModelId, int version);

        void AddAndSaveNewPredictionModelVersion(
            Guid predictionModelId,
            int modelVersionToUpdate,
            IReadOnlyList<byte[]> trainingDataByteArrays,
            IReadOnlyList<byte[]> machineLearningModelByteArrays);
    }
}
