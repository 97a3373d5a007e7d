/*
 * Keeps prediction-model data for service mode: it clears the store, runs a predefined import,
 * seeds the database with generated test models, and builds a zip file of predefined models. Each
 * database operation opens its own disposable service from the injected factory, using the
 * connection string from the security handler. To build the file, a serialized model is restored
 * for each application type and turned into three models: a read-only empty model, a read-only
 * pretrained copy of the newest imported version, and an editable copy of that pretrained model.
 * All models are collected first and then written to one zip archive.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using Solrato.Platform20.DAL.Data.MachineLearningService;
using Solrato.Platform20.DAL.Data.Service;
using Solrato.Platform20.DAL.Entity.MachineLearningModels;
using Solrato.Platform20.DAL.Entity.Models;
using Solrato.Platform20.DAL.Entity.Version.Conversion.MachineLearning;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Common.SecurityManagement.Authentication;
using Solrato.Platform20.DAL.Entity.DataGenerators;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using PredictionModelApplicationType = Solrato.Platform20.DAL.Entity.MachineLearningModels.PredictionModelApplicationType;
using PredefinedPredictionModelApplicationType = Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces.MachineLearningPredictionModelApplicationType;

namespace Solrato.Platform20.Evaluation.Services
{
    public sealed class MachineLearningForServiceModeDataManager : IMachineLearningForServiceModeDataManager
    {
        /// <summary>
        /// Compression setting stamped on every empty machine learning model and empty training
        /// data block created here; pretrained copies keep the compression of their source instead.
        /// </summary>
        private const CompressionAlgorithm TheCompressionAlgorithm = CompressionAlgorithm.Gzip;
        private const string DummyText = "Lorem ipsum dolor sit amet, consectetur adipiscing elit, sed do eiusmod tempor incididunt ut labore et dolore magna aliqua. Ut enim ad minim veniam, quis nostrud exercitation ullamco laboris nisi ut aliquip ex ea commodo consequat.";

        private readonly IMachineLearningForServiceModeServiceFactory _machineLearningServiceFactory;
        private readonly ISecurityHandler _securityHandler;
        private readonly IMachineLearningForPredefinedPredictionModelsDataManager _predefinedDataManager;

        /// <summary>
        /// Shared generator behind the random created dates; the random user picks in
        /// AddFakedPredictionModels use a separate local generator.
        /// </summary>
        private readonly Random _random = new Random();

        public MachineLearningForServiceModeDataManager(
            IMachineLearningForServiceModeServiceFactory machineLearningServiceFactory,
            ISecurityHandler securityHandler,
            IMachineLearningForPredefinedPredictionModelsDataManager predefinedDataManager)
        {
            _machineLearningServiceFactory = machineLearningServiceFactory;
            _securityHandler = securityHandler;
            _predefinedDataManager = predefinedDataManager;
        }

        /// <summary>
        /// Opens a short-lived service, clears every stored prediction model through it and
        /// disposes it at the end of the block.
        /// </summary>
        public void RemoveAllPredictionModels()
        {
            using (var service = CreateService())
            {
                service.RemoveAll();
            }
        }

        public void AddPredefinedPredictionModels()
        {
            _predefinedDataManager.Import();
        }

        /// <summary>
        /// Seeds the database with generated models: 209 affinity screens named "Affinity screen
        /// 101" to "Affinity screen 309", and 7 binding level screens. In each loop the second
        /// model (i == 2) gets 209 versions and every other model gets 5. Everything is built in
        /// memory first, then added through one service and saved once.
        /// </summary>
        public void AddFakedPredictionModels()
        {
            List<PredictionModel> predictionModelList = new List<PredictionModel>();
            List<PredictionModelVersion> predictionModelVersionList = new List<PredictionModelVersion>();

            // Reads the stored user ids up front; each generated version takes one of them at
            // random, so this list must not be empty or the index lookup in
            // CreateNewPredictionModel throws.
            var userIdList = GetUserIdList();
            var rand = new Random();

            // create many faked affinity screens
            for (int i = 1; i <= 209; i++)
            {
                var (predictionModel, predictionModelVersions) = CreateNewPredictionModel(PredefinedPredictionModelApplicationType.AffinityScreen, $"Affinity screen {100 + i}", i == 2 ? 209 : 5, userIdList, rand);

                predictionModelList.Add(predictionModel);
                predictionModelVersionList.AddRange(predictionModelVersions);
            }

            // create many faked level screenings
            for (int i = 1; i <= 7; i++)
            {
                var (predictionModel, predictionModelVersions) = CreateNewPredictionModel(PredefinedPredictionModelApplicationType.BindingLevelScreen, $"Binding level screen {100 + i}", i == 2 ? 209 : 5, userIdList, rand);

                predictionModelList.Add(predictionModel);
                predictionModelVersionList.AddRange(predictionModelVersions);
            }

            // Models are added before their versions, and both go through the same service, so a
            // single Save call stores them together.
            using (var service = CreateService())
            {
                // save models to db
                foreach (var predictionModel in predictionModelList)
                {
                    service.Add(predictionModel);
                }

                foreach (var predictionModelVersion in predictionModelVersionList)
                {
                    service.Add(predictionModelVersion);
                }

                service.Save();
            }
        }

        /// <summary>
        /// Builds the predefined models zip. Keys are processed in sorted order, so the output
        /// order is stable. For each key the serialized model file is restored and three models are
        /// produced: empty, pretrained and an editable copy. They are added to the list in that
        /// order.
        /// </summary>
        public void CreatePredefinedPredictionModelsFile(IReadOnlyDictionary<PredefinedPredictionModelApplicationType, string> predictionModelsFileNameMap,
            string predefinedPredictionModelsFileName)
        {
            // Every model built here is stamped with the factory's current compatibility version
            // rather than the version stored in the imported file.
            int compatibilityVersion = _machineLearningServiceFactory.CompatibilityVersion;

            // Created dates count down from the largest possible value by one millisecond per
            // model. For the first key the empty, pretrained and copy models get MaxValue,
            // MaxValue-1ms and MaxValue-2ms, and the next key continues at MaxValue-3ms, so every
            // model gets a distinct date.
            DateTimeOffset lastCreatedDate = DateTimeOffset.MaxValue;
            var predictionModelList = new List<PredictionModel>();

            foreach (var predefinedApplicationType in predictionModelsFileNameMap.Keys.OrderBy(k => k))
            {
                // Converts the interface-level application type to the entity enum by member name.
                var applicationType = EnumConverter.MapByName<PredictionModelApplicationType>(predefinedApplicationType);

                var importedPredictionModel = MachineLearningSerializeHandler.RestoreFile<PredictionModel>(predictionModelsFileNameMap[predefinedApplicationType]);

                var emptyModel = CreateEmptyModel(applicationType, compatibilityVersion, lastCreatedDate);
                lastCreatedDate = lastCreatedDate.AddMilliseconds(-1);

                // The date has already been decremented, so the pretrained model is dated one
                // millisecond before the empty model of the same type.
                var pretrainedModel = CreatePretrainedModel(importedPredictionModel, compatibilityVersion, lastCreatedDate);
                lastCreatedDate = lastCreatedDate.AddMilliseconds(-1);

                var defaultModel = CreateDefaultModel(pretrainedModel, lastCreatedDate);
                lastCreatedDate = lastCreatedDate.AddMilliseconds(-1);

                predictionModelList.Add(emptyModel);
                predictionModelList.Add(pretrainedModel);
                predictionModelList.Add(defaultModel);
            }

            // Writing happens only after every input file has been restored, so a failing restore
            // stops the method before the output file is created.
            Export(predictionModelList, predefinedPredictionModelsFileName);
        }

        public void UpdatePredefinedMethodsFile(string methodsFileName, string modelsFileName)
        {
            _predefinedDataManager.UpdatePredefinedMethodsFile(methodsFileName, modelsFileName);
        }

        [SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times",
            Justification = "ZipArchive leaves the stream open.")]
        private static void Export(IReadOnlyList<PredictionModel> predictionModelList, string predefinedPredictionModelsFileName)
        {
            // File.Create overwrites any existing file. The archive is opened with leaveOpen set
            // to true, and the outer using block then disposes the file stream itself.
            using (var zipToOpen = File.Create(predefinedPredictionModelsFileName))
            using (var archive = new ZipArchive(zipToOpen, ZipArchiveMode.Create, true, Encoding.UTF8))
            {
                // One temporary path is reused for every model: each model is saved there, copied
                // into its zip entry, and the file is deleted before the next model.
                var tmpModelFilePath = Path.GetTempFileName();

                for (int i = 0; i < predictionModelList.Count; i++)
                {
                    var predictionModel = predictionModelList[i];
                    ImportExportFasterService.Save(predictionModel, tmpModelFilePath);

                    // The expression 1 + i is evaluated as an integer before any string is joined,
                    // so entry names are one-based. For example, index 0 with a model named " X "
                    // gives "1 X", then the application type, then the model id.
                    ZipArchiveEntry readmeEntry = archive.CreateEntry(1 + i + " " + predictionModel.Name.Trim() + " " + predictionModel.ApplicationType + " " + predictionModel.Id);
                    using (var input = new MemoryStream(File.ReadAllBytes(tmpModelFilePath)))
                    {
                        using (var writer = readmeEntry.Open())
                        {
                            input.CopyTo(writer);
                        }
                    }

                    File.Delete(tmpModelFilePath);
                }
            }
        }

        /// <summary>
        /// Builds one test model and its versions. Versions are returned in a separate list and are
        /// not attached to the model's own version collection, so the caller must add both.
        /// </summary>
        private (PredictionModel, IEnumerable<PredictionModelVersion>) CreateNewPredictionModel(PredefinedPredictionModelApplicationType applicationType, string name, int versions, IReadOnlyList<Guid> userIdList, Random rand)
        {
            var predictionModel = CreatePredictionModel(EnumConverter.MapByNameFast<PredictionModelApplicationType>(applicationType), name, _machineLearningServiceFactory.CompatibilityVersion);
            var predictionModelVersions = new List<PredictionModelVersion>();
            // Random dates are sorted before numbering, so version numbers rise with creation
            // date. With 5 versions, version 1 gets the earliest date and version 5 the latest.
            var createdDateList = Enumerable.Range(0, versions)
                .Select(_ => CreateRandomDateTimeOffset())
                .OrderBy(d => d)
                .ToArray();

            for (int i = 1; i <= versions; i++)
            {
                // The version number i is one-based, so the sorted dates are read at index i - 1.
                var predictionModelVersion = CreatePredictionModelVersion(predictionModel.Id, i, userIdList[rand.Next(userIdList.Count)], createdDateList[i - 1]);

                predictionModelVersions.Add(predictionModelVersion);
            }

            return (predictionModel, predictionModelVersions);
        }

        /// <summary>
        /// Sequential guid ids are used for test models, and the description starts with the id so
        /// each generated description is distinct.
        /// </summary>
        private static PredictionModel CreatePredictionModel(PredictionModelApplicationType applicationType, string name, int compatibilityVersion)
        {
            var id = SequentialGuidGenerator.NewSequentialGuid();

            var ret = new PredictionModel
            {
                Id = id,
                Name = name,
                ApplicationType = applicationType,
                Description = id.ToString() + " " + DummyText,
                CompatibilityVersion = compatibilityVersion,
                PredictionModelVersions = new List<PredictionModelVersion>(),
            };

            return ret;
        }

        /// <summary>
        /// Read-only placeholder model for an application type: one version numbered 1 holding
        /// three empty machine learning models (types 1 to 3), each with its own empty training
        /// data block.
        /// </summary>
        private static PredictionModel CreateEmptyModel(PredictionModelApplicationType applicationType, int compatibilityVersion, DateTimeOffset createdDate)
        {
            var id = SequentialGuidGenerator.NewSequentialGuid();

            var ret = new PredictionModel
            {
                Id = id,
                Name = "Empty model for " + GetApplicationName(applicationType),
                ApplicationType = applicationType,
                Description = "Empty model.",
                CompatibilityVersion = compatibilityVersion,
                PredictionModelVersions = CreateEmptyPredictionModelVersions(id, createdDate),
                IsReadOnly = true,
            };

            return ret;
        }

        private static List<PredictionModelVersion> CreateEmptyPredictionModelVersions(Guid id, DateTimeOffset createdDate)
        {
            var predictionModelVersions = new List<PredictionModelVersion>
            {
                CreateEmptyPredictionModelVersion(id, createdDate),
            };

            return predictionModelVersions;
        }

        /// <summary>
        /// The version number 1 here has to match the PredictionModelVersionKey of 1 set on each
        /// empty machine learning model, which ties the models to this version. The user id is left
        /// as Guid.Empty.
        /// </summary>
        private static PredictionModelVersion CreateEmptyPredictionModelVersion(Guid id, DateTimeOffset createdDate)
        {
            var ret = new PredictionModelVersion
            {
                Accuracy = null,
                Comment = "Empty version.",
                CreatedDate = createdDate,
                MachineLearningModels = CreateEmptyMachineLearningModels(id, createdDate),
                PredictionModelId = id,
                UserId = Guid.Empty,
                Version = 1,
            };

            return ret;
        }

        private static List<MachineLearningModel> CreateEmptyMachineLearningModels(Guid id, DateTimeOffset createdDate)
        {
            var machineLearningModels = new List<MachineLearningModel>
            {
                CreateEmptyMachineLearningModel(id, 1, createdDate),
                CreateEmptyMachineLearningModel(id, 2, createdDate),
                CreateEmptyMachineLearningModel(id, 3, createdDate)
            };

            return machineLearningModels;
        }

        /// <summary>
        /// Each call creates a fresh empty training data block, so the three model types never
        /// share a training data record. The map's TrainingDataId is copied from the new block's
        /// id.
        /// </summary>
        private static MachineLearningModel CreateEmptyMachineLearningModel(Guid id, int type, DateTimeOffset createdDate)
        {
            TrainingData trainingData = CreateEmptyTrainingData(createdDate);

            var ret = new MachineLearningModel
            {
                Model = Array.Empty<byte>(),
                CompressionAlgorithm = TheCompressionAlgorithm,
                Id = SequentialGuidGenerator.NewSequentialGuid(),
                PredictionModelId = id,
                PredictionModelVersionKey = 1,
                Type = type,
                ModelTrainingDataMaps = new List<MachineLearningModelTrainingDataMap>
                {
                    new MachineLearningModelTrainingDataMap
                    {
                        TrainingData = trainingData,
                        TrainingDataId = trainingData.Id
                    }
                },
            };

            return ret;
        }

        /// <summary>
        /// An empty training block always has index 0 and a zero-length payload, dated with the
        /// date passed in.
        /// </summary>
        private static TrainingData CreateEmptyTrainingData(DateTimeOffset createdDate)
        {
            var ret = new TrainingData
            {
                Id = SequentialGuidGenerator.NewSequentialGuid(),
                CompressionAlgorithm = TheCompressionAlgorithm,
                CreatedDate = createdDate,
                Index = 0,
                Data = Array.Empty<byte>(),
            };

            return ret;
        }

        /// <summary>
        /// Read-only copy of the restored model under a new id and fixed name and description. Only
        /// its highest-numbered version is carried over, renumbered as version 1.
        /// </summary>
        private static PredictionModel CreatePretrainedModel(PredictionModel importedPredictionModel,
            int compatibilityVersion,
            DateTimeOffset createdDate)
        {
            var id = SequentialGuidGenerator.NewSequentialGuid();

            var applicationType = importedPredictionModel.ApplicationType;

            var ret = new PredictionModel
            {
                Id = id,
                Name = "Solrato pretrained model for " + GetApplicationName(applicationType),
                ApplicationType = applicationType,
                Description = "Solrato pretrained model.",
                CompatibilityVersion = compatibilityVersion,
                PredictionModelVersions = CreatePretrainedModelVersions(importedPredictionModel.PredictionModelVersions, id, createdDate),
                IsReadOnly = true,
            };

            return ret;
        }

        private static List<PredictionModelVersion> CreatePretrainedModelVersions(ICollection<PredictionModelVersion> predictionModelVersions,
            Guid predictionModelId,
            DateTimeOffset createdDate)
        {
            // Builds a lookup of training data by id across all versions. Null entries are
            // dropped, and when the same id appears more than once the first occurrence is kept,
            // so shared blocks are copied once per reference rather than merged.
            var trainingDataMap = predictionModelVersions
                .SelectMany(v => v.MachineLearningModels)
                .SelectMany(m => m.ModelTrainingDataMaps, (_, b) => b.TrainingData)
                .Where(t => t != null)
                .ToLookup(t => t.Id)
                .ToDictionary(l => l.Key, l => l.First());

            // OrderBy then Last picks the highest version number. An empty version collection
            // makes Last throw, so the restored model must contain at least one version.
            var uniquePredictionModelVersion = predictionModelVersions
                .OrderBy(v => v.Version)
                .Last();

            var ret = new List<PredictionModelVersion>
            {
                CreatePretrainedModelVersion(uniquePredictionModelVersion, trainingDataMap, predictionModelId, createdDate),
            };

            return ret;
        }

        /// <summary>
        /// The copied version keeps the source's machine learning models but resets accuracy,
        /// comment, user and date, and is renumbered as version 1.
        /// </summary>
        private static PredictionModelVersion CreatePretrainedModelVersion(PredictionModelVersion predictionModelVersion,
            IReadOnlyDictionary<Guid, TrainingData> trainingDataMap,
            Guid predictionModelId,
            DateTimeOffset createdDate)
        {
            var ret = new PredictionModelVersion
            {
                Accuracy = null,
                Comment = "Solrato pretrained version.",
                CreatedDate = createdDate,
                MachineLearningModels = CreatePretrainedMachineLearningModels(predictionModelVersion.MachineLearningModels, trainingDataMap, predictionModelId, createdDate),
                PredictionModelId = predictionModelId,
                UserId = Guid.Empty,
                Version = 1,
            };

            return ret;
        }

        private static List<MachineLearningModel> CreatePretrainedMachineLearningModels(ICollection<MachineLearningModel> machineLearningModels,
            IReadOnlyDictionary<Guid, TrainingData> trainingDataMap, Guid predictionModelId, DateTimeOffset createdDate)
        {
            // Models are copied in ascending type order, and each keeps its own type value.
            var ret = machineLearningModels.OrderBy(m => m.Type).Select(m => CreatePretrainedMachineLearningModel(m, trainingDataMap, predictionModelId, m.Type, createdDate)).ToList();

            return ret;
        }

        private static MachineLearningModel CreatePretrainedMachineLearningModel(MachineLearningModel machineLearningModel,
            IReadOnlyDictionary<Guid, TrainingData> trainingDataMap,
            Guid predictionModelId,
            int machineLearningModelType, DateTimeOffset createdDate)
        {
            // Model bytes are reused, not copied. Each training data map is looked up by
            // TrainingDataId in the dictionary, which throws if that block was null or absent in
            // the source. New blocks with new ids are created and ordered by their Index before
            // being wrapped in maps.
            var ret = new MachineLearningModel
            {
                Model = machineLearningModel.Model,
                CompressionAlgorithm = machineLearningModel.CompressionAlgorithm,
                Id = SequentialGuidGenerator.NewSequentialGuid(),
                PredictionModelId = predictionModelId,
                PredictionModelVersionKey = 1,
                Type = machineLearningModelType,
                ModelTrainingDataMaps = machineLearningModel.ModelTrainingDataMaps
                    .Select(m => CreatePretrainedTrainingData(trainingDataMap[m.TrainingDataId], createdDate))
                    .OrderBy(t => t.Index)
                    .Select(t =>
                        new MachineLearningModelTrainingDataMap
                        {
                            TrainingData = t,
                            TrainingDataId = t.Id,
                        }).ToList()
            };

            return ret;
        }

        /// <summary>
        /// Keeps the source payload, index and compression, but assigns a new id and the new
        /// created date.
        /// </summary>
        private static TrainingData CreatePretrainedTrainingData(TrainingData trainingData, DateTimeOffset createdDate)
        {
            var ret = new TrainingData
            {
                Id = SequentialGuidGenerator.NewSequentialGuid(),
                CompressionAlgorithm = trainingData.CompressionAlgorithm,
                CreatedDate = createdDate,
                Index = trainingData.Index,
                Data = trainingData.Data
            };

            return ret;
        }

        /// <summary>
        /// Editable copy of the pretrained model under a new id, with " (copy)" added to the name.
        /// Model bytes are duplicated with ToArray, but the training data objects and their ids are
        /// shared with the pretrained model rather than copied. Each version's
        /// PredictionModelVersionKey follows the copied version number.
        /// </summary>
        private static PredictionModel CreateDefaultModel(PredictionModel pretrainedModel, DateTimeOffset createdDate)
        {
            var id = SequentialGuidGenerator.NewSequentialGuid();

            var ret = new PredictionModel
            {
                Id = id,
                Name = pretrainedModel.Name + " (copy)",
                ApplicationType = pretrainedModel.ApplicationType,
                Description = "Copy of Solrato pretrained model.",
                CompatibilityVersion = pretrainedModel.CompatibilityVersion,
                PredictionModelVersions = pretrainedModel.PredictionModelVersions
                    .Select(v => new PredictionModelVersion
                    {
                        Version = v.Version,
                        Accuracy = v.Accuracy,
                        Comment = v.Comment,
                        CreatedDate = createdDate,
                        PredictionModelId = id,
                        UserId = v.UserId,
                        MachineLearningModels = v.MachineLearningModels
                            .Select(m => new MachineLearningModel
                            {
                                Id = SequentialGuidGenerator.NewSequentialGuid(),
                                PredictionModelId = id,
                                PredictionModelVersionKey = v.Version,
                                Type = m.Type,
                                CompressionAlgorithm = m.CompressionAlgorithm,
                                Model = m.Model.ToArray(),
                                ModelTrainingDataMaps = m.ModelTrainingDataMaps
                                    .Select(d =>
                                        new MachineLearningModelTrainingDataMap
                                        {
                                            TrainingData = d.TrainingData,
                                            TrainingDataId = d.TrainingDataId,
                                        }).ToList()
                            }).ToList()
                    }).ToList(),
                IsReadOnly = false,
            };

            return ret;
        }

        /// <summary>
        /// Comment text combines the model id and version number, formatted with the current
        /// culture, ahead of the filler text.
        /// </summary>
        private static PredictionModelVersion CreatePredictionModelVersion(Guid predictionModelId, int version, Guid userId, DateTimeOffset createdDate)
        {
            return new PredictionModelVersion
            {
                PredictionModelId = predictionModelId,
                Version = version,
                Accuracy = null,
                Comment = predictionModelId + " " + version.ToString(CultureInfo.CurrentCulture) + " " + DummyText,
                CreatedDate = createdDate,
                UserId = userId,
                MachineLearningModels = new List<MachineLearningModel>()
            };
        }

        /// <summary>
        /// Day is limited to 1 to 28, so every random month gives a valid date. Every upper bound
        /// passed to Next is exclusive, and the offset is always zero.
        /// </summary>
        private DateTimeOffset CreateRandomDateTimeOffset()
        {
            return new DateTimeOffset(
                _random.Next(2021, 2031),
                _random.Next(1, 13),
                _random.Next(1, 29),
                _random.Next(0, 24),
                _random.Next(0, 60),
                _random.Next(0, 60),
                TimeSpan.Zero);
        }

        /// <summary>
        /// Only BindingLevelScreen gets the binding level wording; every other application type
        /// falls back to the affinity screen name.
        /// </summary>
        private static string GetApplicationName(PredictionModelApplicationType applicationType)
        {
            return applicationType == PredictionModelApplicationType.BindingLevelScreen ? "fragment binding level screen" : "fragment affinity screen";
        }

        /// <summary>
        /// The returned list is used after the service is disposed, so it must not depend on that
        /// service staying open.
        /// </summary>
        private IReadOnlyList<Guid> GetUserIdList()
        {
            using (var service = CreateService())
            {
                return service.GetUserIdList();
            }
        }

        /// <summary>
        /// Returns a new service on each call; the caller owns it and disposes it, as every caller
        /// here does with a using block.
        /// </summary>
        private IMachineLearningForServiceModeService CreateService()
        {
            return _machineLearningServiceFactory.Create(_securityHandler.DatabaseConnectionString);
        }
    }
}
