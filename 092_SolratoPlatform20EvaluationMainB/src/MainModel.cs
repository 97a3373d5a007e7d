/*
 * Acts as the main evaluation facade. Open, save, preview and predefined-method calls are
 * forwarded to the evaluation data manager or its template data manager, and location dialogs go
 * to the assay manager. The loaded evaluation model and preview model arrive later through the
 * loader callback, so EvaluationModel is null until EvaluationModelLoaded runs, and again after
 * Close. GxP checks combine the IsGxPMode flag given at construction with the signing model.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Solrato.Platform20.Common.AssayManagement.Business.AssayManager;
using Solrato.Platform20.Common.FeatureManagement;
using Solrato.Platform20.Common.GxP.Models.ArtifactSignatures.Configuration.Preferences;
using Solrato.Platform20.Common.GxP.Models.ArtifactSignatures.Signing;
using Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.EvaluationManagement.PredefinedEvaluationMethod;
using Solrato.Platform20.Evaluation.EvaluationMethodBusiness.Models.EvaluationMethodCreation;
using Solrato.Platform20.Evaluation.EvaluationMethodBusiness.Models.EvaluationMethodDialog;
using Solrato.Platform20.Evaluation.HomeBusiness.Models;

namespace Solrato.Platform20.Evaluation.MainBusiness.Models;

public class MainModel : ItemModelBase, IFeatureLicenseNameProvider, IEvaluationLoaderCallback, IEvaluationModelProvider
{
    private readonly EvaluationMethodFeatureChecker _evaluationMethodFeatureChecker;

    public string EvaluationName => DataManager.EvaluationName;

    public string EvaluationDescription => DataManager.EvaluationDescription;

    public string EvaluationDraftVersionComment => null; // this version's data manager keeps no draft comment

    public Guid EvaluationId => DataManager.EvaluationId;

    private IEvaluationDataManager DataManager { get; }

    private IFeatureManager FeatureManager { get; }

    public SigningModel SigningModel { get; }

    public SignaturesPreferencesModel SignaturesPreferencesModel { get; }

    public bool IsGxPMode { get; }

    private Common.AssayManagement.Business.AssayManager.AssayManager AssayManager { get; }

    public IEvaluationMethodSaveManager EvaluationMethodSaveManager { get; }

    public EvaluationModel EvaluationModel { get; private set; }

    public EvaluationMethodPreviewModel EvaluationMethodPreviewModel { get; private set; }

    public MainModel(IEvaluationDataManager dataManager,
        IEvaluationMethodSaveManager evaluationMethodSaveManager, Common.AssayManagement.Business.AssayManager.AssayManager assayManager, IFeatureManager featureManager,
        EvaluationMethodFeatureChecker evaluationMethodFeatureChecker,
        SigningModel signingModel, SignaturesPreferencesModel signaturesPreferencesModel, bool isGxPMode)
    {
        _evaluationMethodFeatureChecker = evaluationMethodFeatureChecker;
        DataManager = dataManager;
        AssayManager = assayManager;
        EvaluationMethodSaveManager = evaluationMethodSaveManager;
        FeatureManager = featureManager;
        SigningModel = signingModel;
        SignaturesPreferencesModel = signaturesPreferencesModel;
        IsGxPMode = isGxPMode;
    }

    public void EvaluationModelLoaded(EvaluationModel evaluationModel)
    {
        EvaluationModel = evaluationModel;
    }

    public void EvaluationMethodPreviewModelLoaded(EvaluationMethodPreviewModel evaluationMethodPreviewModel)
    {
        EvaluationMethodPreviewModel = evaluationMethodPreviewModel;
    }

    public string GetMissingLicensesForFeaturesMessage(string header)
    {
        // The evaluation model and the method feature checker are both passed as feature owners,
        // so the message covers features used by the evaluation and by its method.
        var featureOwners = new List<IFeatureOwner> { EvaluationModel, _evaluationMethodFeatureChecker };
        return FeatureManager.MissingLicensesForFeaturesMessage(header, featureOwners);
    }

    public IEnumerable<string> GetLicenseNamesForFeature(Feature feature)
    {
        return FeatureManager.GetLicenseNamesForFeature(feature);
    }

    public EvaluationLocation GetEvaluationLocation(string evaluationName, string evaluationDescription)
    {
        var result = AssayManager.SaveEvaluationDialog(evaluationName, evaluationDescription);
        // An unsuccessful dialog result gives null instead of a location, so callers must check
        // for null before calling SaveAs or SaveVersionAs.
        return !result.Successful ? null : result.Location;
    }

    public EvaluationLocation GetEvaluationMethodLocation(string evaluationMethodName)
    {
        var result = AssayManager.SaveEvaluationMethodDialog(evaluationMethodName);
        return !result.Successful ? null : result.Location;
    }

    /// <summary>
    /// Save, SaveAs and Close all use the same condition: the data manager must hold a non-null,
    /// non-empty evaluation name.
    /// </summary>
    public bool CheckSave()
    {
        return !string.IsNullOrEmpty(DataManager.EvaluationName);
    }

    public bool CheckSaveAs()
    {
        return !string.IsNullOrEmpty(DataManager.EvaluationName);
    }

    public bool CheckClose()
    {
        return !string.IsNullOrEmpty(DataManager.EvaluationName);
    }

    public void Close()
    {
        // The data manager is closed first. The evaluation model is then disposed and cleared, so
        // anything reading EvaluationModel afterwards gets null.
        DataManager.Close();
        if (EvaluationModel != null)
        {
            EvaluationModel.Dispose();
            EvaluationModel = null;
        }
    }

    public bool IsActiveSignatureEvaluation()
    {
        // An empty id means there is no stored evaluation, so the answer is false without asking
        // the signing model.
        if (DataManager.EvaluationId == Guid.Empty) return false;
        // Short-circuiting means the signing model is only asked about evaluations that already
        // exist in storage.
        return !DataManager.IsNewUnsavedEvaluation() && IsActiveSignatureEvaluation(DataManager.EvaluationId);
    }

    public bool IsActiveSignatureEvaluation(Guid evaluationId)
    {
        // Outside GxP mode this is always false, and the signing model is not consulted.
        return IsGxPMode && SigningModel.IsActiveSignatureEvaluation(evaluationId);
    }

    public bool HasUnsavedChanges()
    {
        return DataManager.HasUnsavedChanges();
    }

    public bool Save(string draftVersionComment)
    {
        // True is returned once the data manager call returns. A failure shows up only as an
        // exception from the data manager, and the same holds for the other save methods.
        DataManager.Save();
        return true;
    }

    public bool SaveVersion(string versionComment, string signatureComment)
    {
        DataManager.SaveVersion(versionComment);
        return true;
    }

    public bool SaveAs(EvaluationLocation evaluationLocation, string draftVersionComment)
    {
        // The location's name, folder id and description are passed on separately. The location
        // must not be null, or this line throws NullReferenceException.
        DataManager.SaveAs(evaluationLocation.Name, evaluationLocation.FolderId, evaluationLocation.Description);
        return true;
    }

    public bool SaveVersionAs(EvaluationLocation evaluationLocation, string versionComment, string signatureComment)
    {
        // Same as SaveAs, except that the version comment is also passed so a version is written.
        DataManager.SaveVersionAs(evaluationLocation.Name, evaluationLocation.FolderId, evaluationLocation.Description, versionComment);
        return true;
    }

    public bool IsNewUnsavedEvaluation()
    {
        return DataManager.IsNewUnsavedEvaluation();
    }

    /// <summary>
    /// Signing needs both GxP mode and signing being enabled in the signing model.
    /// </summary>
    public bool IsSigningEnabled => IsGxPMode && SigningModel.IsEvaluationSigningEnabled;

    public OpenResult OpenRunsWithEvaluationMethod(List<Guid> runIds, Guid evaluationTemplateId)
    {
        // The three open methods call different OpenRunsAndApplyEvaluationTemplate overloads,
        // chosen by the template source: a stored method id, a published procedure id with
        // version, or a predefined file.
        return DataManager.OpenRunsAndApplyEvaluationTemplate(runIds, evaluationTemplateId);
    }

    public OpenResult OpenRunsWithPublishedProcedureEvaluationMethod(List<Guid> runIds, Guid publishedProcedureId, int publishedProcedureVersion)
    {
        return DataManager.OpenRunsAndApplyEvaluationTemplate(runIds, publishedProcedureId, publishedProcedureVersion);
    }

    public OpenResult OpenRunsWithPredefinedEvaluationMethod(List<Guid> runIds, PredefinedEvaluationMethodFile predefinedEvaluationMethodFile)
    {
        return DataManager.OpenRunsAndApplyEvaluationTemplate(runIds, predefinedEvaluationMethodFile);
    }

    public OpenResult OpenEvaluation(Guid evaluationId)
    {
        return DataManager.OpenEvaluation(evaluationId);
    }

    public OpenResult OpenEvaluationVersion(Guid evaluationId, int versionNumber)
    {
        return DataManager.OpenEvaluationVersion(evaluationId, versionNumber);
    }

    public OpenResult PreviewEvaluationMethod(Guid evaluationId)
    {
        return DataManager.EvaluationTemplateDataManager.PreviewEvaluationTemplate(evaluationId);
    }

    public OpenResult PreviewPublishedEvaluationMethod(Guid publishedProcedureId, int version)
    {
        return DataManager.EvaluationTemplateDataManager.PreviewPublishedEvaluationTemplate(publishedProcedureId, version);
    }

    public OpenResult PreviewPredefinedEvaluationMethod(PredefinedEvaluationMethodFile predefinedEvaluationMethodFile)
    {
        // The predefined file's own name and description are passed along with the file.
        return DataManager.EvaluationTemplateDataManager.PreviewEvaluationTemplate(predefinedEvaluationMethodFile, predefinedEvaluationMethodFile.Name, predefinedEvaluationMethodFile.Description);
    }

    public void SavePredefinedMethod(Guid evaluationMethodId, FileSystemInfo file, string description)
    {
        DataManager.EvaluationTemplateDataManager.SavePredefinedEvaluationMethod(evaluationMethodId, file, description);
    }

    public void SavePublishedVersionEvaluationMethod(EvaluationLocation evaluationLocation, Guid publishedProcedureId, int version)
    {
        DataManager.EvaluationTemplateDataManager.SavePublishedEvaluationMethod(publishedProcedureId, version, evaluationLocation.Name, evaluationLocation.FolderId, evaluationLocation.Description);
    }

    public PredefinedEvaluationMethodFile OpenPredefinedEvaluationMethod(string xmlContent)
    {
        // Parsing the XML is done entirely by the template data manager.
        return DataManager.EvaluationTemplateDataManager.OpenPredefinedEvaluationMethod(xmlContent);
    }

    public void DisposeAssayManager()
    {
        // The assay manager is not disposed by Close; this separate call does that, and does
        // nothing when no assay manager was given.
        AssayManager?.Dispose();
    }
}
