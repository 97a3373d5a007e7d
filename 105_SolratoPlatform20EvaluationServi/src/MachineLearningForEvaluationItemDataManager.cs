/*
 * Reads and writes prediction models, their numbered versions, the trained model blobs of each
 * version and the training data behind them, through a data service that is created anew for each
 * call. Each public method opens its own service from the factory, using the current user's
 * connection string, and disposes it afterwards, so no service or transaction is shared between
 * calls. Read methods either project service results into model records or pass byte arrays
 * through unchanged. Adding a version first reads the latest version number and, optionally, the
 * training-data links of an earlier version. It then builds a whole version graph in memory, with
 * one model and one new training-data row per sub-step, and stores it with a single Add and Save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Data.MachineLearningService;
using Solrato.Platform20.DAL.Entity.MachineLearningModels;
using Solrato.Platform20.Common.SecurityManagement.Authentication;
using Solrato.Platform20.DAL.Entity.DataGenerators;
using Solrato.Platform20.DAL.Entity.Models;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

namespace Solrato.Platform20.Evaluation.Services
{
    /// <summary>
    /// Holds no state between calls apart from the two injected dependencies.
    /// </summary>
    public sealed class MachineLearningForEvaluationItemDataManager : IMachineLearningForEvaluationItemDataManager
    {
        #region Private constants

        /// <summary>
        /// Every model and training-data row created here is tagged with this algorithm, but the
        /// byte arrays are stored exactly as passed in, since this class has no compression step.
        /// </summary>
        private const CompressionAlgorithm TheCompressionAlgorithm = CompressionAlgorithm.Gzip;

        #endregion

        #region Private readonly fields

        private readonly IMachineLearningForEvaluationItemServiceFactory _machineLearningServiceFactory;
        /// <summary>
        /// Supplies both the connection string for every service and the user id stamped on new
        /// versions.
        /// </summary>
        private readonly ISecurityHandler _securityHandler;

        #endregion

        #region Public constructors

        public MachineLearningForEvaluationItemDataManager(IMachineLearningForEvaluationItemServiceFactory machineLearningServiceFactory, ISecurityHandler securityHandler)
        {
            _machineLearningServiceFactory = machineLearningServiceFactory;
            _securityHandler = securityHandler;
        }

        #endregion
        
        #region Public Service methods

        public IReadOnlyList<PredictionModelInfoModel> GetPredictionModelsInfo(MachineLearningPredictionModelApplicationType applicationType)
        {
            using (var service = CreateService())
            {
                // Converts the evaluation-side enum to the data-layer enum by member name before
                // querying, then keeps only Id, Name and Description.
                return service.GetPredictionModelsInfo(EnumConverter.MapByNameFast<PredictionModelApplicationType>(applicationType)).Select(p => new PredictionModelInfoModel(p.Id, p.Name, p.Description)).ToList();
            }
        }

        public IReadOnlyList<PredictionModelVersionInfoModel> GetPredictionModelVersionsInfo(Guid predictionModelId)
        {
            using (var service = CreateService())
            {
                return service.GetPredictionModelVersionsInfo(predictionModelId).Select(v => new PredictionModelVersionInfoModel(v.Version, v.CreatedDate, v.CreatedByUser, v.Comment)).ToList();
            }
        }

        public int GetLatestPredictionModelVersionNumber(Guid predictionModelId)
        {
            using (var service = CreateService())
            {
                return service.GetLatestPredictionModelVersionNumber(predictionModelId);
            }
        }

        public IReadOnlyList<IReadOnlyList<byte[]>> GetTrainingDataByteArrays(Guid predictionModelId, int version)
        {
            // Versions are numbered from 1, so zero or a negative number is rejected before any
            // service is opened.
            if (version < 1)
            {
                throw new ArgumentException("Invalid version.", nameof(version));
            }

            using (var service = CreateService())
            {
                return service.GetTrainingDataByteArrays(predictionModelId, version);
            }
        }

        public IReadOnlyList<byte[]> GetModelByteArrays(Guid predictionModelId, int version)
        {
            if (version < 1)
            {
                throw new ArgumentException("Invalid version.", nameof(version));
            }

            using (var service = CreateService())
            {
                return service.GetModelByteArrays(predictionModelId, version);
            }
        }

        public bool IsPredictionModelVersionExisting(Guid id, int version)
        {
            using (var service = CreateService())
            {
                return service.IsPredictionModelVersionExisting(id, version);
            }
        }

        public Guid AddAndSaveNewPredictionModel(MachineLearningPredictionModelApplicationType applicationType, string name)
        {
            // The id is generated here rather than by the store, which lets the method return it
            // without reloading the saved entity.
            var predictionModel = CreatePredictionModel(EnumConverter.MapByNameFast<PredictionModelApplicationType>(applicationType), name, _machineLearningServiceFactory.CompatibilityVersion);

            using (var service = CreateService())
            {
                service.Add(predictionModel);
                service.Save();
            }

            return predictionModel.Id;
        }

        /// <param name="modelVersionToUpdate">
        ///     If present, this must not be greater than the latest version.
        ///     Specify a negative number to automatically use the latest version.
        /// </param>
        public void AddAndSaveNewPredictionModelVersion(Guid predictionModelId, int modelVersionToUpdate, IReadOnlyList<byte[]> trainingDataByteArrays, IReadOnlyList<byte[]> machineLearningModelByteArrays)
        {
            // This read uses its own service instance, separate from the one that saves below, so
            // no single transaction covers both.
            var latestVersion = GetLatestPredictionModelVersionNumber(predictionModelId);

            // Example with latest version 3: a value of 4 throws, -1 becomes 3, and 0 stays 0,
            // which means nothing is copied from an earlier version.
            if (latestVersion < modelVersionToUpdate)
            {
                throw new ArgumentException("Invalid version.", nameof(modelVersionToUpdate));
            }

            if (modelVersionToUpdate < 0)
            {
                modelVersionToUpdate = latestVersion;
            }

            var subSteps = trainingDataByteArrays.Count;

            // Each sub-step needs exactly one training-data array and one model array, paired by
            // position, and at least one sub-step is required.
            if (subSteps == 0 || machineLearningModelByteArrays.Count != subSteps)
            {
                throw new InvalidOperationException("Invalid number of byte arrays.");
            }

            // A value of 0 means there is no earlier version to build on, so no existing
            // training-data links are loaded.
            var machineLearningModelsToUpdate = modelVersionToUpdate > 0
                ? GetMachineLearningModelsToUpdate(predictionModelId, modelVersionToUpdate)
                : null;

            var now = DateTimeOffset.Now;
            // The new version is always latest plus one, whichever version is being updated. For
            // example, with latest 3 and update 2, version 4 is built on version 2's training
            // data.
            var newVersion = latestVersion + 1;

            var predictionModelVersion = CreatePredictionModelVersion(predictionModelId, newVersion, _securityHandler.CurrentUser.UserId, now);

            for (var i = 0; i < subSteps; i++)
            {
                // Sub-step types are 1-based, so the arrays at position i belong to type i + 1.
                var subStepType = i + 1;
                var machineLearningModel = CreateMachineLearningModel(predictionModelId, subStepType, machineLearningModelByteArrays[i]);

                var trainingDataCreatedDate = now;
                var nextTrainingDataIndex = 0;

                if (machineLearningModelsToUpdate != null) // if updating, override maps
                {
                    // Single requires the earlier version to contain exactly one model of this
                    // type, and it throws if there is none or more than one, for example when more
                    // sub-steps are passed now than that version had.
                    var maps = machineLearningModelsToUpdate.Single(m => m.Type == subStepType).ModelTrainingDataMaps;

                    if (!maps.Any())
                    {
                        throw new InvalidOperationException("No maps.");
                    }

                    // The existing training-data rows are linked by id rather than copied, so the
                    // new model shares them with the earlier version.
                    foreach (var map in maps)
                    {
                        machineLearningModel.ModelTrainingDataMaps.Add(new MachineLearningModelTrainingDataMap
                        {
                            MachineLearningModelId = machineLearningModel.Id,
                            TrainingDataId = map.TrainingDataId
                        });
                    }

                    // The new training data is indexed one past the highest linked index; for
                    // example, indexes 0, 1 and 2 give 3. Without an update the index stays 0.
                    nextTrainingDataIndex = maps.Max(m => m.TrainingDataIndex) + 1;
                }

                var trainingData = CreateTrainingData(trainingDataCreatedDate, nextTrainingDataIndex, trainingDataByteArrays[i]);

                // The new row is attached through the navigation property, so it is inserted
                // together with the model when the version is saved.
                machineLearningModel.ModelTrainingDataMaps.Add(new MachineLearningModelTrainingDataMap
                {
                    MachineLearningModelId = machineLearningModel.Id,
                    TrainingData = trainingData
                });

                predictionModelVersion.MachineLearningModels.Add(machineLearningModel);
            }

            // The version, its models, the maps and the new training data are all persisted by
            // this single Add and Save.
            using (var service = CreateService())
            {
                service.Add(predictionModelVersion);
                service.Save();
            }
        }

        private IReadOnlyList<MachineLearningModelToUpdate> GetMachineLearningModelsToUpdate(Guid predictionModelId, int modelVersion)
        {
            using (var service = CreateService())
            {
                return service.GetMachineLearningModelsToUpdate(predictionModelId, modelVersion);
            }
        }

        /// <summary>
        /// The first tuple element holds the affinity-screen model id and the second holds the
        /// binding-level-screen model id.
        /// </summary>
        public (Guid predictionModelId, Guid predictionModelClonedId) AddEmptyPredictionModels()
        {
            // Each call saves on its own, so if the second one fails, the first model stays
            // stored.
            var affinityModelId = AddAndSaveNewPredictionModel(MachineLearningPredictionModelApplicationType.AffinityScreen, "Affinity screen");
            var bindingLevelModelId = AddAndSaveNewPredictionModel(MachineLearningPredictionModelApplicationType.BindingLevelScreen, "Binding level screen");

            return (affinityModelId, bindingLevelModelId);
        }
        #endregion

        #region Non-public helper methods

        /// <summary>
        /// The model starts with an empty description and no versions; versions are added later
        /// through AddAndSaveNewPredictionModelVersion.
        /// </summary>
        private static PredictionModel CreatePredictionModel(PredictionModelApplicationType applicationType, string name, int compatibilityVersion)
        {
            return new PredictionModel
            {
                Id = SequentialGuidGenerator.NewSequentialGuid(),
                Name = name,
                ApplicationType = applicationType,
                Description = string.Empty,
                CompatibilityVersion = compatibilityVersion,
                PredictionModelVersions = new List<PredictionModelVersion>()
            };
        }

        /// <summary>
        /// Accuracy is left null and the comment empty; neither is filled in anywhere in this
        /// class.
        /// </summary>
        private static PredictionModelVersion CreatePredictionModelVersion(Guid predictionModelId, int version, Guid userId, DateTimeOffset createdDate)
        {
            return new PredictionModelVersion
            {
                PredictionModelId = predictionModelId,
                Version = version,
                Accuracy = null,
                Comment = string.Empty,
                CreatedDate = createdDate,
                UserId = userId,
                MachineLearningModels = new List<MachineLearningModel>()
            };
        }

        /// <summary>
        /// The compression tag set here describes the bytes as given; the bytes themselves are not
        /// transformed.
        /// </summary>
        private static MachineLearningModel CreateMachineLearningModel(Guid predictionModelId, int subStepType, byte[] machineLearningModelByteArray)
        {
            return new MachineLearningModel
            {
                PredictionModelId = predictionModelId,
                Id = SequentialGuidGenerator.NewSequentialGuid(),
                CompressionAlgorithm = TheCompressionAlgorithm,
                Model = machineLearningModelByteArray,
                Type = subStepType,
                ModelTrainingDataMaps = new List<MachineLearningModelTrainingDataMap>()
            };
        }

        /// <summary>
        /// The record carries no model id of its own, because the map entry that refers to it links
        /// it to a model.
        /// </summary>
        private static TrainingData CreateTrainingData(DateTimeOffset createdDate, int index, byte[] trainingDataByteArray)
        {
            return new TrainingData
            {
                Id = SequentialGuidGenerator.NewSequentialGuid(),
                CompressionAlgorithm = TheCompressionAlgorithm,
                CreatedDate = createdDate,
                Index = index,
                Data = trainingDataByteArray
            };
        }

        /// <summary>
        /// Every call returns a new instance that the caller must dispose, and the connection
        /// string is read from the security handler each time.
        /// </summary>
        private IMachineLearningForEvaluationItemService CreateService()
        {
            return _machineLearningServiceFactory.Create(_securityHandler.DatabaseConnectionString);
        }

        #endregion
    }
}
