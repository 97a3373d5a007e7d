/*
 * Central model of the evaluation workflow. It forwards save, open, preview and predefined-method
 * requests to an IEvaluationDataManager and its template data manager, asks the assay manager for
 * a save location, and builds license messages through the feature manager. The evaluation model
 * and method preview model are not loaded here; they are pushed in through the
 * IEvaluationLoaderCallback methods. Close shuts the data manager and then disposes and clears the
 * evaluation model. The save methods always return true, so a failure reaches the caller only as
 * an exception from the data manager.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Solrato.Platform20.Common.AssayManagement.Business;
using Solrato.Platform20.Common.AssayManagement.Business.AssayManager;
using Solrato.Platform20.Common.FeatureManagement;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.EvaluationManagement.PredefinedEvaluationMethod;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointDefinition;
using Solrato.Platform20.Evaluation.EvaluationWorkspace.Models;
using Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.EvaluationMethodCreation;
using Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.EvaluationMethodDialog;
using Solrato.Platform20.Evaluation.Workflow.PredefinedMethodEditor.DataService;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.ReportPointDefinition;

namespace Solrato.Platform20.Evaluation.Workflow.Models
{
    public class MainModel: ItemModelBase, IFeatureLicenseNameProvider, IEvaluationLoaderCallback, IPredefinedMethodDataServiceProvider, IEvaluationModelProvider
    {
        /// <summary>
        /// Second feature owner, next to the evaluation model, checked when building the
        /// missing-license message.
        /// </summary>
        private readonly EvaluationMethodFeatureChecker _evaluationMethodFeatureChecker;

        /// <summary>
        /// Name, description and id are read live from the data manager each time, so they follow
        /// whatever evaluation it currently holds.
        /// </summary>
        public string EvaluationName => DataManager.EvaluationName;

        internal string EvaluationDescription => DataManager.EvaluationDescription;

        public Guid EvaluationId => DataManager.EvaluationId;
        private IEvaluationDataManager DataManager { get; }
        private IFeatureManager FeatureManager { get; }
        public bool IsGxPMode { get; }
        private AssayManager AssayManager { get; }
        public IEvaluationMethodSaveManager EvaluationMethodSaveManager { get; }
        /// <summary>
        /// Set only by EvaluationModelLoaded and cleared by Close; null before any model is loaded
        /// and after Close.
        /// </summary>
        public EvaluationModel EvaluationModel { get; private set; }
        /// <summary>
        /// Set by EvaluationMethodPreviewModelLoaded and never cleared in this class.
        /// </summary>
        public EvaluationMethodPreviewModel EvaluationMethodPreviewModel { get; private set; }

        /// <summary>
        /// Only stores its dependencies; no evaluation is opened or loaded here.
        /// </summary>
        public MainModel(IEvaluationDataManager dataManager,
            IEvaluationMethodSaveManager evaluationMethodSaveManager, AssayManager assayManager,
            IFeatureManager featureManager, EvaluationMethodFeatureChecker evaluationMethodFeatureChecker, bool isGxPMode)
        {
            _evaluationMethodFeatureChecker = evaluationMethodFeatureChecker;
            DataManager = dataManager;
            AssayManager = assayManager;
            EvaluationMethodSaveManager = evaluationMethodSaveManager;
            FeatureManager = featureManager;
            IsGxPMode = isGxPMode;
        }

        #region Find license for feature

        public string GetMissingLicensesForFeaturesMessage(string header)
        {
            // EvaluationModel is added even when it is null, for example after Close, and the list
            // goes to the feature manager as is.
            var featureOwners = new List<IFeatureOwner>{ EvaluationModel, _evaluationMethodFeatureChecker};
            return FeatureManager.MissingLicensesForFeaturesMessage(header, featureOwners);
        }

        public IEnumerable<string> GetLicenseNamesForFeature(Feature feature)
        {
            return FeatureManager.GetLicenseNamesForFeature(feature);
        }

        #endregion Find license for feature

        /// <summary>
        /// Returns null when the assay manager's dialog result is not successful; callers must
        /// check the result before passing it to SaveAs or SaveVersionAs.
        /// </summary>
        public EvaluationLocation GetEvaluationLocation(string evaluationName, string evaluationDescription)
        {
            var result = AssayManager.SaveEvaluationDialog(evaluationName, evaluationDescription);

            if (!result.Successful)
                return null;

            return result.Location
                ;
        }

        #region EvaluationManager facade

        /// <summary>
        /// CheckSave, CheckSaveAs and CheckClose all apply the same test: the action is allowed
        /// only when the data manager holds a non-empty evaluation name.
        /// </summary>
        internal bool CheckSave()
        {
            return !string.IsNullOrEmpty(DataManager.EvaluationName);
        }

        internal bool CheckSaveAs()
        {
            return !string.IsNullOrEmpty(DataManager.EvaluationName);
        }

        internal bool CheckClose()
        {
            return !string.IsNullOrEmpty(DataManager.EvaluationName);
        }

        internal void Close()
        {
            // The data manager is closed first. The model is then disposed and set to null, so a
            // second Close only closes the data manager again.
            DataManager.Close();
            
            if (EvaluationModel == null)
                return;

            EvaluationModel.Dispose();
            EvaluationModel = null;
        }

        internal bool HasUnsavedChanges()
        {
            return DataManager.HasUnsavedChanges();
        }

        /// <summary>
        /// Returns true in every case; any failure of DataManager.Save propagates as an exception.
        /// </summary>
        internal bool Save()
        {
            DataManager.Save();
            return true;
        }

        internal bool SaveVersion(string comment)
        {
            DataManager.SaveVersion(comment);
            return true;
        }

        /// <summary>
        /// evaluationLocation must not be null, because its Name, FolderId and Description are read
        /// directly.
        /// </summary>
        internal bool SaveAs(EvaluationLocation evaluationLocation)
        {
            DataManager.SaveAs(evaluationLocation.Name, evaluationLocation.FolderId, evaluationLocation.Description);
            return true;
        }

        internal bool SaveVersionAs(EvaluationLocation evaluationLocation, string comment)
        {
            DataManager.SaveVersionAs(evaluationLocation.Name, evaluationLocation.FolderId,
                evaluationLocation.Description, comment);
            return true;
        }

        internal bool IsNewUnsavedEvaluation()
        {
            return DataManager.IsNewUnsavedEvaluation();
        }

        /// <summary>
        /// The three OpenRuns methods differ only in how the method is identified: by template id,
        /// by published procedure id and version, or by a predefined method file. Each one goes to
        /// the matching data manager overload.
        /// </summary>
        internal OpenResult
            OpenRunsWithEvaluationMethod(List<Guid> runIds, Guid evaluationTemplateId)
        {
            return DataManager.OpenRunsAndApplyEvaluationTemplate(runIds, evaluationTemplateId);
        }

        internal OpenResult OpenRunsWithPublishedProcedureEvaluationMethod(List<Guid> runIds, Guid publishedProcedureId, int publishedProcedureVersion)
        {
            return DataManager.OpenRunsAndApplyEvaluationTemplate(runIds, publishedProcedureId, publishedProcedureVersion);
        }

        public OpenResult OpenRunsWithPredefinedEvaluationMethod(List<Guid> runIds, PredefinedEvaluationMethodFile predefinedEvaluationMethodFile)
        {
            return DataManager.OpenRunsAndApplyEvaluationTemplate(runIds, predefinedEvaluationMethodFile);
        }

        internal OpenResult OpenEvaluation(Guid evaluationId)
        {
            return DataManager.OpenEvaluation(evaluationId);
        }

        internal OpenResult OpenEvaluationVersion(Guid evaluationId, int versionNumber)
        {
            return DataManager.OpenEvaluationVersion(evaluationId, versionNumber);
        }

        /// <summary>
        /// Previews go through the template data manager. The predefined-file variant also passes
        /// the file's own name and description.
        /// </summary>
        internal OpenResult PreviewEvaluationMethod(Guid evaluationId)
        {
            return DataManager.EvaluationTemplateDataManager.PreviewEvaluationTemplate(evaluationId);
        }

        public OpenResult PreviewPublishedEvaluationMethod(Guid publishedProcedureId, int version)
        {
            return DataManager.EvaluationTemplateDataManager.PreviewPublishedEvaluationTemplate(publishedProcedureId, version);
        }

        internal OpenResult PreviewPredefinedEvaluationMethod(PredefinedEvaluationMethodFile predefinedEvaluationMethodFile)
        {
            return DataManager.EvaluationTemplateDataManager.PreviewEvaluationTemplate(
                predefinedEvaluationMethodFile, predefinedEvaluationMethodFile.Name, predefinedEvaluationMethodFile.Description);
        }

        #endregion

        #region IEvaluationLoaderCallback

        /// <summary>
        /// Replaces any current model without disposing it; only Close disposes the model.
        /// </summary>
        public void EvaluationModelLoaded(EvaluationModel evaluationModel)
        {
            EvaluationModel = evaluationModel;
        }

        public void EvaluationMethodPreviewModelLoaded(EvaluationMethodPreviewModel evaluationMethodPreviewModel)
        {
            EvaluationMethodPreviewModel = evaluationMethodPreviewModel;
        }

        #endregion

        #region IPredefinedMethodDataServiceProvider

        /// <summary>
        /// Both report point conversions are passed unchanged to the template data manager.
        /// </summary>
        public ReportPointDefinitionsModel ReportPointDefinitionsModelFromEntity(List<ReportPointDefinitionEntity> entities)
        {
            return DataManager.EvaluationTemplateDataManager.ReportPointDefinitionsModelFromEntity(entities);
        }

        public List<ReportPointDefinitionEntity> ReportPointDefinitionEntitiesFromModel(ReportPointDefinitionsModel model)
        {
            return DataManager.EvaluationTemplateDataManager.ReportPointDefinitionEntitiesFromModel(model);
        }
        
        /// <summary>
        /// Writes the method to the given file. PredefinedMethodFileSaver calls this from a worker
        /// thread.
        /// </summary>
        public void SavePredefinedMethod(Guid evaluationMethodId, FileSystemInfo file, string description)
        {
            DataManager.EvaluationTemplateDataManager.SavePredefinedEvaluationMethod(evaluationMethodId, file, description);
        }

        /// <summary>
        /// The location's name, folder and description are stored together with the published
        /// procedure id and version.
        /// </summary>
        public void SavePublishedVersionEvaluationMethod(EvaluationLocation evaluationLocation, Guid publishedProcedureId, int version)
        {
            DataManager.EvaluationTemplateDataManager.SavePublishedEvaluationMethod(
                publishedProcedureId, version,
                evaluationLocation.Name, evaluationLocation.FolderId, evaluationLocation.Description);
        }

        /// <summary>
        /// Parses the XML text through the template data manager; PredefinedMethodFileReader
        /// reaches the parser through this method.
        /// </summary>
        public PredefinedEvaluationMethodFile OpenPredefinedEvaluationMethod(string xmlContent)
        {
            return DataManager.EvaluationTemplateDataManager.OpenPredefinedEvaluationMethod(xmlContent);
        }
        #endregion
    }
}
