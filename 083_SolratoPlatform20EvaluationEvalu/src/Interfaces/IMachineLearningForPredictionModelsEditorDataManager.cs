/*
 * Backs a prediction models editor: pages models and their versions with skip, take, a sort column
 * and direction, edits descriptions, comments and names, checks name uniqueness, adds a model from
 * a base version, removes models or versions, exports and imports files, and toggles read-only.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces
{
    public interface IMachineLearningForPredictionModelsEditorDataManager
    {
        /// <summary>
        /// Paging example: skip 20 and take 10 ask for the third page of ten rows under the chosen
        /// column and direction.
        /// </summary>
        PredictionModelResultModel GetPagedPredictionModels(
            int skip,
            int take,
            PredictionModelsColumnType columnType,
            bool ascendingOrder);

        PredictionModelVersionResultModel GetPagedPredictionModelVersions(
            Guid predictionModelId,
            int skip,
            int take,
            PredictionModelsColumnType columnType,
            bool ascendingOrder);

        void UpdatePredictionModelDescription(Guid predictionModelId, string description);

        void UpdatePredictionModelVersionComment(Guid predictionModelId, int version, string comment);

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Database call.")]
        IReadOnlyList<PredictionModelInfoModel> GetPredictionModelsInfo();

        IReadOnlyList<PredictionModelVersionInfoModel> GetPredictionModelVersionsInfo(Guid predictionModelId);

        /// <summary>
        /// Named in the negative: true means the name is not unique.
        /// </summary>
        bool IsPredictionModelNameNotUnique(string name);

        Guid AddPredictionModel(Guid basePredictionModelId, int baseVersion, string name, string description);

        void Remove(Guid predictionModelId);
        /// <summary>
        /// Overload removing one version instead of the whole model.
        /// </summary>
        void Remove(Guid predictionModelId, int version);

        void Export(Guid predictionModelId, string fileName);

        (Guid, string) Import(string fileName);
        void ToggleReadOnly(Guid predictionModelId);
        void RenamePredictionModel(Guid predictionModelId, string name);
    }
}
