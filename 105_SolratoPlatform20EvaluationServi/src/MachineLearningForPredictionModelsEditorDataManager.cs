/*
 * Handles a prediction-model editor's reads and changes. Most methods open a short-lived service
 * from the factory with the current connection string, make one call and dispose it. Paged
 * listings convert the editor's sort column for the data layer and turn the results into row
 * models. AddPredictionModel copies one version of an existing model into a new model. Removals
 * save and then purge training data. Export and import go through ImportExportFasterService, and
 * export loads the model from a service with proxy creation disabled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Data.MachineLearningService;
using Solrato.Platform20.DAL.Data.Service;
using Solrato.Platform20.DAL.Data.Service.AssayManagerService;
using Solrato.Platform20.DAL.Data.Service.Predicate;
using Solrato.Platform20.DAL.Entity.MachineLearningModels;
using Solrato.Platform20.DAL.Entity.Models;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Common.SecurityManagement.Authentication;

namespace Solrato.Platform20.Evaluation.Services
{
    /// <summary>
    /// Holds no data state of its own, so each call stands alone and shares nothing with earlier
    /// calls beyond the two injected dependencies.
    /// </summary>
    public sealed class MachineLearningForPredictionModelsEditorDataManager : IMachineLearningForPredictionModelsEditorDataManager
    {
        /// <summary>
        /// Used only through CreateService and CreateServiceWithProxyCreationDisabled, so every
        /// operation gets a fresh service that is disposed before the method returns.
        /// </summary>
        private readonly IMachineLearningForPredictionModelsEditorServiceFactory _machineLearningServiceFactory;
        /// <summary>
        /// Its DatabaseConnectionString is read again each time a service is created, including in
        /// Import, rather than being cached here.
        /// </summary>
        private readonly ISecurityHandler _securityHandler;

        public MachineLearningForPredictionModelsEditorDataManager(IMachineLearningForPredictionModelsEditorServiceFactory machineLearningServiceFactory, ISecurityHandler securityHandler)
        {
            _machineLearningServiceFactory = machineLearningServiceFactory;
            _securityHandler = securityHandler;
        }

        /// <summary>
        /// The filter accepts every model, so only skip, take and the sort column shape the page;
        /// columnType is converted to the data layer's sort column with MapByName.
        /// </summary>
        public PredictionModelResultModel GetPagedPredictionModels(int skip, int take,
            PredictionModelsColumnType columnType, bool ascendingOrder)
        {
            var models = GetPagedPredictionModels(
                skip: skip,
                take: take,
                sortColumn: columnType.MapByName<PagedListSortColumnDal>(),
                ascendingOrder: ascendingOrder,
                filterExpression: new Solrato.Platform20.DAL.Data.Service.Predicate.PredicateExpression<Solrato.Platform20.DAL.Entity.MachineLearningModels.PredictionModel>(model => true));

            // ApplicationType is converted to the editor's application type with MapByNameFast,
            // and every other row field is copied unchanged.
            var rows = models.Entities.Select(e => new PredictionModelResultRowModel(
                id: e.Id,
                name: e.Name,
                applicationType: e.ApplicationType.MapByNameFast<MachineLearningPredictionModelApplicationType>(),
                modifiedDate: e.ModifiedDate,
                modifiedByUser: e.ModifiedByUser,
                version: e.Version,
                createdDate: e.CreatedDate,
                createdByUser: e.CreatedByUser,
                isReadOnly: e.IsReadOnly,
                description: e.Description
            )).ToList();
            // TotalCount comes from the service rather than from rows.Count, so it can be larger
            // than the page, for example 120 total with take 20.
            return new PredictionModelResultModel(models.TotalCount, rows);
        }

        private PagedList<PredictionModelResult> GetPagedPredictionModels(int skip, int take,
            PagedListSortColumnDal sortColumn, bool ascendingOrder,
          PredicateExpression<Solrato.Platform20.DAL.Entity.MachineLearningModels.PredictionModel> filterExpression)
        {
            using (var service = CreateService())
            {
                return service.GetPagedPredictionModels(skip, take, sortColumn, ascendingOrder, filterExpression);
            }
        }

        /// <summary>
        /// Works like GetPagedPredictionModels but is limited to one model's versions and applies
        /// no filter expression.
        /// </summary>
        public PredictionModelVersionResultModel GetPagedPredictionModelVersions(Guid predictionModelId, int skip, int take, PredictionModelsColumnType columnType, bool ascendingOrder)
        {
            var versions = GetPagedPredictionModelVersions(
                predictionModelId: predictionModelId,
                skip: skip,
                take: take,
                sortColumn: columnType.MapByName<PagedListSortColumnDal>(),
                ascendingOrder: ascendingOrder);

            var rows = versions.Entities.Select(e => new PredictionModelVersionResultRowModel(
                predictionModelId: e.PredictionModelId,
                version: e.Version,
                createdByUser: e.CreatedByUser,
                createdDate: e.CreatedDate,
                comment: e.Comment
            )).ToList();
            return new PredictionModelVersionResultModel(versions.TotalCount, rows);
        }

        public void UpdatePredictionModelDescription(Guid predictionModelId, string description)
        {
            using (var service = CreateService())
            {
                service.UpdatePredictionModelDescription(predictionModelId, description);
            }
        }

        public void UpdatePredictionModelVersionComment(Guid predictionModelId, int version, string comment)
        {
            using (var service = CreateService())
            {
                service.UpdatePredictionModelVersionComment(predictionModelId, version, comment);
            }
        }

        /// <summary>
        /// ToList runs inside the using block, so the projection is enumerated while the service is
        /// still open.
        /// </summary>
        public IReadOnlyList<PredictionModelInfoModel> GetPredictionModelsInfo()
        {
            using (var service = CreateService())
            {
                return service.GetPredictionModelsInfo().Select(p => new PredictionModelInfoModel(p.Id, p.Name,
                        p.Description)).ToList();
            }
        }

        /// <summary>
        /// As in GetPredictionModelsInfo, the versions are materialized before the service is
        /// disposed.
        /// </summary>
        public IReadOnlyList<PredictionModelVersionInfoModel> GetPredictionModelVersionsInfo(Guid predictionModelId)
        {
            using (var service = CreateService())
            {
                return service.GetPredictionModelVersionsInfo(predictionModelId).Select(v => new PredictionModelVersionInfoModel(v.Version, v.CreatedDate, v.CreatedByUser, v.Comment)).ToList();
            }
        }

        /// <summary>
        /// The service's answer is returned unchanged. Neither AddPredictionModel nor
        /// RenamePredictionModel calls this method.
        /// </summary>
        public bool IsPredictionModelNameNotUnique(string name)
        {
            using (var service = CreateService())
            {
                return service.IsPredictionModelNameNotUnique(name);
            }
        }

        /// <summary>
        /// Reads the source model and the source version through two separate services, builds the
        /// new graph in memory, then adds and saves it through a third service. Copying version 3
        /// of model A yields a new model with one version numbered 1. That version carries version
        /// 3's comment, accuracy, user and creation date.
        /// </summary>
        public Guid AddPredictionModel(Guid basePredictionModelId, int baseVersion, string name, string description)
        {
            var sourcePredictionModel = GetPredictionModelShallow(basePredictionModelId);
            var sourceVersion = GetPredictionModelVersion(basePredictionModelId, baseVersion);
            // The id is generated before the graph is built so that every copied
            // MachineLearningModel can set PredictionModelId to it.
            var predictionModelId = SequentialGuidGenerator.NewSequentialGuid();
            var predictionModel = new PredictionModel
            {
                Id = predictionModelId,
                ApplicationType = sourcePredictionModel.ApplicationType,
                Name = name,
                Description = description,
                CompatibilityVersion = sourcePredictionModel.CompatibilityVersion,
                PredictionModelVersions = new List<PredictionModelVersion>
                {
                    new PredictionModelVersion
                    {
                        // Must match the PredictionModelVersionKey of 1 given to each copied
                        // machine-learning model below.
                        Version = 1,
                        CreatedDate = sourceVersion.CreatedDate,
                        Comment = sourceVersion.Comment,
                        Accuracy = sourceVersion.Accuracy,
                        UserId = sourceVersion.UserId,
                        MachineLearningModels = sourceVersion.MachineLearningModels.Select(m => new Solrato.Platform20.DAL.Entity.MachineLearningModels.MachineLearningModel
                        {
                            Id = SequentialGuidGenerator.NewSequentialGuid(),
                            Type = m.Type,
                            PredictionModelId = predictionModelId,
                            PredictionModelVersionKey = 1,
                            CompressionAlgorithm = m.CompressionAlgorithm,
                            Model = m.Model.ToArray(),
                            ModelTrainingDataMaps = m.ModelTrainingDataMaps.Select(d => new MachineLearningModelTrainingDataMap()
                            {
                                TrainingDataId = d.TrainingDataId
                            }).ToList()
                        }).ToArray()
                    }
                }
            };
            using (var service = CreateService())
            {
                service.Add(predictionModel);
                // The new model and its children are written by Save; Add alone only stages them
                // on this service.
                service.Save();
            }
            return predictionModelId;
        }

        /// <summary>
        /// Removes the whole model with all its versions, in one service instance.
        /// </summary>
        public void Remove(Guid predictionModelId)
        {
            using (var service = CreateService())
            {

                service.Remove(predictionModelId);
                // Save runs before DeleteUnusedTrainingData, so the cleanup sees the state after
                // removal. Training data that only this model's maps referenced can then count as
                // unused, while data shared through copies made by AddPredictionModel stays.
                service.Save();
                service.DeleteUnusedTrainingData();
            }
        }

        /// <summary>
        /// Removes a single version using the same remove, save and clean-up order as the
        /// whole-model overload.
        /// </summary>
        public void Remove(Guid predictionModelId, int version)
        {
            using (var service = CreateService())
            {
                service.Remove(predictionModelId, version);
                service.Save();
                service.DeleteUnusedTrainingData();
            }
        }

        /// <summary>
        /// Loads the model graph through GetPredictionModelForExport, then writes it to fileName
        /// with the static Save.
        /// </summary>
        public void Export(Guid predictionModelId, string fileName)
        {
            ImportExportFasterService.Save(GetPredictionModelForExport(predictionModelId), fileName);
        }

        /// <summary>
        /// Uses its own ImportExportFasterService instance rather than the factory.
        /// OpenMachineLearningFile fills predictionModelName through the ref argument.
        /// </summary>
        public (Guid, string) Import(string fileName)
        {
            PredictionModel importedPredictionModel;
            var predictionModelName = string.Empty;
            using (var importExportService = new ImportExportFasterService(_securityHandler.DatabaseConnectionString, false))
            {
                importedPredictionModel = importExportService.OpenMachineLearningFile(fileName, ref predictionModelName);
            }
            // When no model comes back, the id is Guid.Empty and the name is whatever the import
            // set, or still the initial empty string.
            return (importedPredictionModel?.Id ?? Guid.Empty, predictionModelName);
        }

        /// <summary>
        /// Flips the flag that the paged rows report as IsReadOnly.
        /// </summary>
        public void ToggleReadOnly(Guid predictionModelId)
        {
            using (var service = CreateService())
                service.ToggleReadOnly(predictionModelId);
        }

        /// <summary>
        /// The name is passed straight to the service with no uniqueness check here.
        /// </summary>
        public void RenamePredictionModel(Guid predictionModelId, string name)
        {
            using (var service = CreateService())
                service.RenamePredictionModel(predictionModelId, name);
        }

        /// <summary>
        /// Unlike the other reads, uses a service created with proxy creation disabled, and the
        /// returned model is used after that service is disposed.
        /// </summary>
        private PredictionModel GetPredictionModelForExport(Guid predictionModelId)
        {
            using (var service = CreateServiceWithProxyCreationDisabled())
                return service.GetPredictionModelForExport(predictionModelId);
        }

        /// <summary>
        /// AddPredictionModel reads only ApplicationType and CompatibilityVersion from the result.
        /// </summary>
        private PredictionModel GetPredictionModelShallow(Guid predictionModelId)
        {
            using (var service = CreateService())
                return service.GetPredictionModelShallow(predictionModelId);
        }

        /// <summary>
        /// AddPredictionModel reads the result's fields, MachineLearningModels, Model bytes and
        /// ModelTrainingDataMaps after this service has already been disposed.
        /// </summary>
        private PredictionModelVersion GetPredictionModelVersion(Guid predictionModelId, int version)
        {
            using (var service = CreateService())
                return service.GetPredictionModelVersion(predictionModelId, version);
        }

        private PagedList<PredictionModelVersionResult> GetPagedPredictionModelVersions(Guid predictionModelId, int skip, int take,
            PagedListSortColumnDal sortColumn, bool ascendingOrder)
        {
            using (var service = CreateService())
            {
                return service.GetPagedPredictionModelVersions(predictionModelId, skip, take, sortColumn, ascendingOrder);
            }
        }

        /// <summary>
        /// Shared by every method except Import and GetPredictionModelForExport.
        /// </summary>
        private IMachineLearningForPredictionModelsEditorService CreateService()
        {
            return _machineLearningServiceFactory.Create(_securityHandler.DatabaseConnectionString);
        }

        /// <summary>
        /// Differs from CreateService only in the factory method it calls.
        /// </summary>
        private IMachineLearningForPredictionModelsEditorService CreateServiceWithProxyCreationDisabled()
        {
            return _machineLearningServiceFactory.CreateWithProxyCreationDisabled(_securityHandler.DatabaseConnectionString);
        }
    }
}
