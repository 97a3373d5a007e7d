/*
 * Exposes one evaluation's machine-learning settings, reading and writing directly through to a
 * MachineLearningSettingsEntity, and asks the data manager for model lists and version numbers. A
 * negative ModelVersion means "use the latest version", which ModelVersionToUse resolves with a
 * data-manager call on every read. When PredictionModelId is Guid.Empty, the version lookups
 * return an empty list or zero without querying.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.MachineLearning;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Model
{
    public class MachineLearningSettingsModel
    {
        /// <summary>
        /// Used only as the argument to the data manager's GetPredictionModelsInfo.
        /// </summary>
        private readonly MachineLearningPredictionModelApplicationType _applicationType;
        /// <summary>
        /// Backing store for every settable property; setters write to the entity directly, so
        /// anything holding the same entity sees the change.
        /// </summary>
        private readonly MachineLearningSettingsEntity _entity;
        private readonly IMachineLearningForEvaluationItemDataManager _dataManager;

        public MachineLearningSettingsModel(
            MachineLearningPredictionModelApplicationType applicationType, MachineLearningSettingsEntity entity, IMachineLearningForEvaluationItemDataManager dataManager)
        {
            _applicationType = applicationType;
            _entity = entity;
            _dataManager = dataManager;
        }

        public static MachineLearningSettingsEntity CreateDefaultEntity()
        {
            return new MachineLearningSettingsEntity();
        }

        public bool UseMachineLearning
        {
            get => _entity.UseMachineLearning;
            set => _entity.UseMachineLearning = value;
        }

        public int ModelVersion
        {
            get => _entity.ModelVersion;
            set => _entity.ModelVersion = value;
        }

        /// <summary>
        /// Examples: ModelVersion -1 gives the latest number from the data manager, such as 4;
        /// ModelVersion 3 gives 3. ModelVersion 0 gives 0, for which ClassifierWithDataManagerModel
        /// loads no model.
        /// </summary>
        public int ModelVersionToUse =>
            IsLatestModelVersionSelected
                ? GetLatestPredictionModelVersionNumber()
                : ModelVersion;

        /// <summary>
        /// Zero counts as a specific version here, not as the latest.
        /// </summary>
        public bool IsLatestModelVersionSelected => ModelVersion < 0;

        public Guid PredictionModelId
        {
            get => _entity.PredictionModelId;
            set => _entity.PredictionModelId = value;
        }

        public string PredictionModelName
        {
            get => _entity.PredictionModelName;
            set => _entity.PredictionModelName = value;
        }

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Database call.")]
        public IEnumerable<PredictionModelVersionInfoModel> GetPredictionModelVersionsInfo()
        {
            if (PredictionModelId == Guid.Empty)
            {
                return Enumerable.Empty<PredictionModelVersionInfoModel>();
            }

            return _dataManager.GetPredictionModelVersionsInfo(PredictionModelId);
        }

        private int GetLatestPredictionModelVersionNumber()
        {
            if (PredictionModelId == Guid.Empty)
            {
                // Zero here makes ClassifierWithDataManagerModel skip loading, because its loaders
                // require a positive version.
                return 0;
            }

            var versionNumber = _dataManager.GetLatestPredictionModelVersionNumber(PredictionModelId);

            return versionNumber;
        }

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Database call.")]
        public IReadOnlyList<PredictionModelInfoModel> GetPredictionModelsInfo()
        {
            // A null result from the data manager becomes an empty array, so callers always
            // receive a list.
            return _dataManager.GetPredictionModelsInfo(_applicationType) ?? Array.Empty<PredictionModelInfoModel>();
        }

        public bool TrainAllowed
        {
            get => _entity.TrainAllowed;
            set => _entity.TrainAllowed = value;
        }

        public bool UserClassificationDataChanged
        {
            get => _entity.UserClassificationDataChanged;
            set => _entity.UserClassificationDataChanged = value;
        }
    }
}
