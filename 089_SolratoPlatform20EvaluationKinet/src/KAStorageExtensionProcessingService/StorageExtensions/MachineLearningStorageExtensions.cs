/*
 * Loads stored machine-learning data into a KineticsAffinityMachineLearning object, and each
 * method acts only when the storage extension carries its matching data type. The agreement
 * probability is recomputed from the stored features through the regression model. The
 * classification history is replayed into a fresh entity, and the model output is wrapped into a
 * single-element array. Every method finishes synchronously, and awaiting the completed task only
 * satisfies the async signature.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using System.Threading.Tasks;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.MachineLearning;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.DataAccess.Storage;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings.Interfaces;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.KAStorageExtensionProcessingService.StorageExtensions
{
    public static class MachineLearningStorageExtensions
    {
        public static async Task LoadMachineLearningAgreementProbability(this KAStorageExtension storageExtension, KineticsAffinityMachineLearning machineLearning)
        {
            if (storageExtension.StorageExtensionData is KineticsAffinityMachineLearningSeriesClassificationsDal dataDal)
            {
                // Loading is valid only on classifications whose origin has no storage info yet.
                Contract.Requires(machineLearning.GetSeriesClassifications().Origin.StorageInfo == null);

                const int modelVersion = default; // usually model version corresponds to modelId property already. extra property remains for possible changes in the future that not require to add new communication dto field
                // The int cast truncates the regression result toward zero, so 87.9 becomes 87.
                var agreementProbability = (int)MachineLearningV2.V2RegressionPredict((int)dataDal.ModelId, modelVersion, dataDal.FeaturesData);

                machineLearning.GetSeriesClassifications().InitializeAgreementProbability(dataDal.ModelId, dataDal.FeaturesData, agreementProbability);
            }

            await Task.CompletedTask;
        }
        
        public static async Task LoadMachineLearningAgreementProbabilityHistory(this KAStorageExtension storageExtension, KineticsAffinityMachineLearning machineLearning)
        {
            // The fresh entity is passed on even when the stored data is not a history record, so
            // the history model is reinitialized on every call.
            var classificationsEntity = new SeriesClassificationsEntity();
            var classificationsModel = new SeriesClassificationsModel(new VisibleClassificationsModifier(), classificationsEntity);

            if (storageExtension.StorageExtensionData is KineticsAffinityMachineLearningSeriesClassificationHistoryDal dataDal)
            {
                // Each entry clears the model first, so after the loop the entity holds only the
                // last entry's classifications. Entries of other types are skipped.
                foreach (var classificationDal in dataDal.EditHistory)
                {
                    if (classificationDal is KineticsAffinityMachineLearningSeriesClassificationHistoryEntryDal historyEntryDal)
                    {
                        MapClassificationEditEntryExactFromDal(classificationsModel, historyEntryDal);
                    }
                }
            }
            
            machineLearning.GetSeriesClassificationsHistory().InitializeModel(classificationsEntity);

            await Task.CompletedTask;
        }

        private static void MapClassificationEditEntryExactFromDal(SeriesClassificationsModel model, KineticsAffinityMachineLearningSeriesClassificationHistoryEntryDal dal)
        {
            bool IsSuccess(ClassificationTypeDal classificationTypeDal)
            {
                // A stored value with no same-named business classification is ignored, and the
                // bool result is discarded by the callers below.
                if (EnumConverter.TryMapByNameFast<ClassificationType>(classificationTypeDal, out var classificationType))
                {
                    return model.SetIsAssigned(classificationType, true);
                }

                return false;
            }

            model.Clear();
            dal.PreviousClassifications.ForEach(c => IsSuccess(c));
            // A type present in both lists is stored once, because SetIsAssigned refuses to add a
            // value that is already assigned.
            dal.CurrentClassifications.ForEach(c => IsSuccess(c));
        }

        public static async Task LoadMachineLearningModelOutput(this KAStorageExtension storageExtension, KineticsAffinityMachineLearning machineLearning)
        {
            if (storageExtension.StorageExtensionData is KineticsAffinityMachineLearningModelOutputDal dataDal)
            {
                Contract.Requires(machineLearning.GetModelOutput().Origin.StorageInfo == null);

                // The single stored output becomes a one-element array, which is initialized
                // together with its model id.
                machineLearning.GetModelOutput().InitializeOutput(new[] { dataDal.Output }, dataDal.ModelId);
            }

            await Task.CompletedTask;
        }
        
        /// <summary>
        /// Both methods do nothing, so assignments made while the history is rebuilt cause no
        /// visibility changes.
        /// </summary>
        private class VisibleClassificationsModifier : IVisibleClassificationsModifier
        {
            public void ShowClassification(ClassificationType classificationType)
            {
            }

            public void ShowClassifications(IEnumerable<ClassificationType> classificationTypes)
            {
            }
        }
    }
}
