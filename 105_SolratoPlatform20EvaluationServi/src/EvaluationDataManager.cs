using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Solrato.Platform20.Common.AssayManagement.Interfaces;
using Solrato.Platform20.Common.FeatureManagement;
using Solrato.Platform20.Common.Resources.Exceptions;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Common.SecurityManagement.Authentication;
using Solrato.Platform20.DAL.Data.Service;
using Solrato.Platform20.DAL.Entity.DataGenerators;
using Solrato.Platform20.DAL.Entity.Models;
using Solrato.Platform20.DAL.Entity.Version.Conversion.Evaluation.EvaluationEntityVersionConverters;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationTemplate;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Enums;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.MarkerAssignment;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.ReportPointDefinition;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.ReportTool;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.SolventCorrection;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.VariableEdit;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.FitModels;
using Solrato.Platform20.Evaluation.EvaluationManagement;
using Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels.VariableEdit;
using Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item.DataProviders;
using Solrato.Platform20.Evaluation.EvaluationManagement.PredefinedEvaluationMethod;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointDefinition;
using Solrato.Platform20.Evaluation.Services.ReportPointGeneration;
using Solrato.Platform20.Evaluation.Services.Interfaces;
using DeepEqual.Syntax;
using EvaluationData = Solrato.Platform20.Evaluation.EvaluationManagement.DataModels.EvaluationData;
using AuditTrATVModel = Solrato.Platform20.Evaluation.EvaluationManagement.DataModels.AuditTrailEvaluationVersionModel;
using AuditTrATVDalModel = Solrato.Platform20.DAL.Data.Service.AuditTrailEvaluationVersionDalModel;
using AuditTrEntryModel = Solrato.Platform20.Evaluation.EvaluationManagement.DataModels.AuditTrailEntryModel;
using AuditTrEntryDalModel = Solrato.Platform20.DAL.Data.Service.AuditTrailEntryDalModel;
using VariableEditsProvider = Solrato.Platform20.Evaluation.EvaluationManagement.DataModels.VariableEdit.VariableEditsProvider;
#pragma warning disable 618

namespace Solrato.Platform20.Evaluation.Services
{
	/// <summary>
	/// Holds the one evaluation that is open at a time: its version model, its entity root, the
	/// curve data built from its runs, and the service used to open and save it. Opening replaces
	/// all of these, and Close clears them and raises EvaluationChanged.
	/// </summary>
	[System.Diagnostics.CodeAnalysis.SuppressMessage(
			"Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling",
			Justification =
					"The EvaluationDataManager is providing access to the complete evaluation and hence has a lot of dependencies.")]
	public class EvaluationDataManager : IEvaluationDataManager, IAuditTrailDataProvider, IDisposable, IEvaluationChangedNotifier, IEvaluationSaveStatusProvider,
		IEvaluationMetaDataArtifactStatusProvider, IAppliedSignaturesProvider
	{
		private readonly object _lock = new object();
		private readonly IEvaluationServiceFactory _evaluationServiceFactory;

		private readonly bool _isDualInjectionFeatureAvailable;
		private readonly EvaluationArtifactSignatureProvider _artifactSignatureProvider;

		public EvaluationDataManager(
				EvaluationTemplateDataManager evaluationTemplateDataManager,
				IEvaluationServiceFactory evaluationServiceFactory,
				IEvaluationLoader evaluationLoader,
				IReportPointGenerator reportPointGenerator,
				IDespiker despiker,
				IProgressService progressService,
				ISecurityHandler securityHandler,
				ICurveRelationships curveRelationships,
				IEvaluationEntityMapper gxpToNonGxpMapper,
				string predefinedFittingModelsFileName,
				bool isDualInjectionFeatureAvailable,
				EvaluationArtifactSignatureProvider artifactSignatureProvider)
		{
			_evaluationTemplateDataManager = evaluationTemplateDataManager;
			_evaluationServiceFactory = evaluationServiceFactory;
			_isDualInjectionFeatureAvailable = isDualInjectionFeatureAvailable;
			EvaluationLoader = evaluationLoader;
			ReportPointGenerator = reportPointGenerator;
			Despiker = despiker;
			ProgressService = progressService;
			// Unsubscribed in Dispose. The handler only sets the cancel flag.
			ProgressService.CancelRequested += CancelRequestedHandler;
			SecurityHandler = securityHandler;
			CurveRelationships = curveRelationships;
			GxpToNonGxpMapper = gxpToNonGxpMapper;
			PredefinedFittingModelsFileName = predefinedFittingModelsFileName;
			_artifactSignatureProvider = artifactSignatureProvider;
		}

		/// <summary>
		/// Clears the current evaluation selection and gets a new one based on specified run ids and evaluation template
		/// The provisioning of the evaluation template definition is created based on artifact handling.
		/// </summary>
		/// <param name="runIds">The run ids.</param>
		/// <param name="evaluationTemplateId">The evaluation template identifier.</param>
		/// <returns>True if finished successful, otherwise false.</returns>
		public OpenResult OpenRunsAndApplyEvaluationTemplate(List<Guid> runIds, Guid evaluationTemplateId)
		{
			// The template entity is loaded lazily, after the runs have been opened. A template
			// manager result of null leads to the evaluation's own report point definitions being
			// used.
			return PrepareEvaluation(
					() => CreateEvaluationAndApplyReportPointDefinitions(runIds),
					() => _evaluationTemplateDataManager
                            .OpenEvaluationTemplateAndCreateEvaluationTemplateEntity(evaluationTemplateId)
                            ?.EvaluationTemplateEntity);
        }

		/// <summary>
		/// Clears the current evaluation selection and gets a new one based on specified run ids and evaluation template
		/// The provisioning of the evaluation template definition is created based on predefined evaluation method format.
		/// </summary>
		/// <param name="runIds">The run ids.</param>
		/// <param name="predefinedEvaluationMethodFile">The predefined evaluation method file.</param>
		/// <returns>True if finished successful, otherwise false.</returns>
		public OpenResult OpenRunsAndApplyEvaluationTemplate(List<Guid> runIds, PredefinedEvaluationMethodFile predefinedEvaluationMethodFile)
		{
			return PrepareEvaluation(
					() => CreateEvaluationAndApplyReportPointDefinitions(runIds),
					() => GetPredefinedEvaluationMethodEvaluationEntity(predefinedEvaluationMethodFile));
		}

		/// <summary>
		/// A method file without content yields null, which is then treated as a template without
		/// report point definitions or chip spot edits.
		/// </summary>
		private static EvaluationEntity GetPredefinedEvaluationMethodEvaluationEntity(PredefinedEvaluationMethodFile predefinedEvaluationMethodFile)
		{
			if (predefinedEvaluationMethodFile.MethodContent == null)
			{
				return null;
			}

			var converter = new EvaluationEntityVersionConverter();
			var evaluationEntityRoot = converter.ConvertToEvaluationEntityRootFrom(predefinedEvaluationMethodFile.MethodContent);
			return evaluationEntityRoot.EvaluationEntity;
		}

		/// <summary>
		/// Clears the current evaluation selection and gets a new one based on specified run ids and published procedure information.
		/// </summary>
		/// <param name="runIds">The run ids.</param>
		/// <param name="publishedProcedureId">The published procedure id.</param>
		/// <param name="publishedProcedureVersion">The published procedure version.</param>
		/// <returns>True if finished successful, otherwise false.</returns>
		public OpenResult OpenRunsAndApplyEvaluationTemplate(
				List<Guid> runIds, Guid publishedProcedureId, int publishedProcedureVersion)
		{
			return PrepareEvaluation(
					() =>
					{
						var evaluationVersionModel = CreateEvaluationAndApplyReportPointDefinitions(runIds);
						// Set after the default entity is created, because CreateDefaultEntity
						// always starts with the flag set to false.
						EvaluationEntity.IsGxPPublishedProcedure = true;
						return evaluationVersionModel;
					},
					() => _evaluationTemplateDataManager
                            .OpenEvaluationTemplateFromPublishedProcedureAndCreateEvaluationTemplateEntity(publishedProcedureId, publishedProcedureVersion)
                            ?.EvaluationTemplateEntity);
        }

        private EvaluationVersionModel CreateEvaluationAndApplyReportPointDefinitions(List<Guid> runIds)
        {
            var evaluationVersionModel = EvaluationService.OpenRunsAndCreateEvaluation(runIds);
            // The root is replaced before the EvaluationEntity setter runs, because that setter
            // writes into EvaluationEntityRoot and the root must already exist.
            EvaluationEntityRoot = new EvaluationEntityRoot();
            evaluationVersionModel.SolratoUserCreatedBy = EvaluationService.GetUser(SecurityHandler.CurrentUser.UserId);
            evaluationVersionModel.CreatedDate = DateTimeOffset.Now;
            evaluationVersionModel.Version = EvaluationService.GetVersion(SecurityHandler.Version.VersionId);
            EvaluationEntity = CreateDefaultEntity();
            // A copy of the list, so later changes to the caller's runIds do not affect the stored
            // order.
            EvaluationEntity.RunOrder = new List<Guid>(runIds);
            EvaluationService.OpenReportPointDefinitions(EvaluationEntity);

            return evaluationVersionModel;
        }

        private static EvaluationEntity CreateDefaultEntity()
        {
            var evaluationEntity = new EvaluationEntity
            {
                Id = Guid.NewGuid(),
                Name = "Evaluation",
                IsGxPPublishedProcedure = false,
                MarkerAssignments = new MarkerAssignmentsEntity
                {
                    MarkerAssignmentEntities = new List<MarkerAssignmentEntity>()
                },
                SolventCorrectionEntity = new SolventCorrectionEntity(),
                VariableEditEntity = new VariableEditEntity(),
                EvaluationTemplateMessages = new List<EvaluationTemplateMessageEntity>(),
                EvaluationExport = new EvaluationExportEntity { ExportItems = new List<EvaluationExportBaseEntity>() },
                PowerPointExport = CreateDefaultReportToolEntity(),
                PortableDocumentFormatExport = CreateDefaultReportToolEntity()
            };
            return evaluationEntity;
        }

        private static ReportToolEntity CreateDefaultReportToolEntity()
        {
            return new ReportToolEntity
            {
                Settings = null,
                ApplySettingsAsMethod = false,
                MethodPreview = CreateDefaultPreviewEntity()
            };
        }

        private static ReportToolMethodPreviewEntity CreateDefaultPreviewEntity()
        {
            return new ReportToolMethodPreviewEntity
            {
                Version = -1,
                Data = new List<ReportToolMethodPreviewSectionEntity>()
            };
        }

        /// <summary>
        /// Clears the current evaluation selection and gets a new one based on specified evaluation template.
        /// </summary>
        /// <param name="evaluationId">The evaluation identifier.</param>
        /// <param name="versionNumber">The version that should be loaded.</param>
        /// <returns>True if finished successful, otherwise false.</returns>
		public OpenResult OpenEvaluationVersion(Guid evaluationId, int versionNumber)
		{
			return PrepareEvaluation(
					() =>
					{
						var evaluationVersionModel = EvaluationService.OpenEvaluationVersion(evaluationId, versionNumber);
						var converter = new EvaluationEntityVersionConverter();
						EvaluationEntityRoot = converter.ConvertToEvaluationEntityRootFrom(evaluationVersionModel.Definition);
                        // A definition whose entity id is empty gets a new id, so every open
                        // entity has a non-empty id.
                        if (EvaluationEntityRoot.EvaluationEntity.Id.Equals(Guid.Empty))
                        {
                            EvaluationEntityRoot.EvaluationEntity.Id = Guid.NewGuid();
                        }
                        return evaluationVersionModel;
					}, null);
		}

        /// <summary>
        /// Clears the current evaluation selection and gets a new one based on specified evaluation id.
        /// </summary>
        /// <param name="evaluationId">The evaluation identifier.</param>
        /// <returns>True if finished successful, otherwise false.</returns>
        public OpenResult OpenEvaluation(Guid evaluationId)
        {
	        return PrepareEvaluation(
		        () =>
		        {
			        var evaluationVersionModel = EvaluationService.OpenEvaluation(evaluationId);
			        var converter = new EvaluationEntityVersionConverter();
			        EvaluationEntityRoot = converter.ConvertToEvaluationEntityRootFrom(evaluationVersionModel.Definition);
			        if (EvaluationEntityRoot.EvaluationEntity.Id.Equals(Guid.Empty))
			        {
				        EvaluationEntityRoot.EvaluationEntity.Id = Guid.NewGuid();
			        }
			        return evaluationVersionModel;
		        }, null);
        }

        private OpenResult PrepareEvaluation(
				Func<EvaluationVersionModel> loadEvaluation,
				Func<EvaluationEntity> loadTemplateEvaluationEntity)
        {
            try
            {
                // A cancel flag left over from an earlier open is cleared, so it cannot abort this
                // one.
                Cancelled = false;
				ProgressService.UpdateIndeterminate();
                // Every open starts with a fresh evaluation service and disposes the previous one.
                DisposeAndCreateNewEvaluationService();
				Evaluation = loadEvaluation();
				EvaluationData = new EvaluationData(CurveRelationships,
					new ReportPointDefinitionApplier(ReportPointGenerator), Despiker, new EvaluationDataEditsModel(EvaluationEntity.VariableEditEntity), this);

				// Without a template, the loaded entity is mapped when its GxP flag differs from
				// the evaluation's GxP mode. With a template, this mapping is skipped.
				var hasTemplate = loadTemplateEvaluationEntity != null;
				if (!hasTemplate
					&& (Evaluation.IsGxPMode != EvaluationEntityRoot.EvaluationEntity.IsGxPPublishedProcedure))
				{
					EvaluationEntityRoot.EvaluationEntity = GxpToNonGxpMapper.MapModel(EvaluationEntityRoot.EvaluationEntity);
				}

				UpdateEvaluationMetadata();
                // The template is loaded only after the evaluation and EvaluationData exist. Its
                // report point definitions take precedence, and the evaluation's own definitions
                // are used when there is no template or the template has none.
                EvaluationEntity templateEvaluationEntity = loadTemplateEvaluationEntity != null ? loadTemplateEvaluationEntity() : null;
				IEnumerable<ReportPointDefinitionEntity> reportPointDefinitions = templateEvaluationEntity?.ReportPointDefinitions ?? EvaluationEntity.ReportPointDefinitions;
				ReportPointDefinitionsModel reportPointDefinitionsModel = PrepareReportPointDefinitions(reportPointDefinitions);
				ReportPointGenerator.ReportPointDefinitions = reportPointDefinitionsModel;

				// Only the template's chip spot edits are passed on. Null means no chip spot
				// template is applied.
				var result = PrepareRuns(templateEvaluationEntity?.VariableEditEntity?.ChipSpotEdits);
				if (result != OpenResult.OK)
				{
					// Any non-success result closes the half-opened evaluation, so no partial
					// state is left behind.
					Close();
					return result;
				}

				var curvesProvider = new RunCurvesProvider(EvaluationData);

				var curveAsStringProvider = new DataEditsProvider(EvaluationData);
				var variableEditsProvider = new VariableEditsProvider(curvesProvider, curveAsStringProvider,
					new InjectionAssignmentsUpdaterEmpty());
				var applier = new VariableEditApplier(variableEditsProvider.VariableEdits);
				// User-defined variables are generated from the template only when a template was
				// given. The entity's own variable edits are applied in every case.
				if (hasTemplate)
				{
					UserDefinedVariableGenerator.CreateUserDefinedVariables(
						EvaluationData.IncludedCurves,
						templateEvaluationEntity, applier, EvaluationEntity.VariableEditEntity.InjectionEditEntities);
				}
				applier.ApplyEdits(EvaluationEntity.VariableEditEntity);

				// cannot cancel anymore, because changes to evaluation entity are made now
				ProgressService.UpdateIndeterminate();
				var response = EvaluationLoader.LoadEvaluation(EvaluationEntity, templateEvaluationEntity);
				EvaluationAuditTrailLogger = response.EvaluationAuditTrailLogger;
				if (response.LoadEvaluationResult == LoadEvaluationResult.UnavailableFeaturesUsed)
				{
					// Close sets the generator's report point definitions to null, so they are set
					// again right after it.
					Close();

					// restore report point definitions from template evaluation
					ReportPointGenerator.ReportPointDefinitions = reportPointDefinitionsModel;
					return OpenResult.UnavailableFeaturesUsed;
				}

				RaiseEvaluationChanged();
                return OpenResult.OK;
            }
            catch (VersionNotSupportedException)
            {
                // Evaluation is cleared on failure so that no half-loaded evaluation stays
                // current. The other fields are not reset here.
                Evaluation = null;
                return OpenResult.VersionNotSupported;
            }
            catch (Exception)
            {
                Evaluation = null;
                throw;
            }
        }

	    private ReportPointDefinitionsModel PrepareReportPointDefinitions(IEnumerable<ReportPointDefinitionEntity> reportPointDefinitions)
	    {
		    var reportPointDefinitionList = reportPointDefinitions.ToList();
		    // With the dual injection feature off, dual injection definitions are dropped unless
		    // they are in use, so definitions that are used are always kept.
		    if (!_isDualInjectionFeatureAvailable)
		    {
				reportPointDefinitionList = reportPointDefinitionList
					.Where(r => r.InjectionType != InjectionTypeDal.Dual || r.IsUsed).ToList();
			}

		    var reportPointDefinitionsModel = ReportPointDefinitionsMapper.ToModel(reportPointDefinitionList);
		    return reportPointDefinitionsModel;
		}

	    private void DisposeAndCreateNewEvaluationService()
        {
            EvaluationService?.Dispose();
            EvaluationService = _evaluationServiceFactory.CreateNewEvaluationService(SecurityHandler.DatabaseConnectionString);
        }

	    /// <summary>
        /// Saves the current evaluation.
        /// </summary>
        /// <returns>True if saved successfully; otherwise false.</returns>
        public bool Save()
		{
            return Save(false);
		}

        /// <summary>
        /// Saves the current evaluation as new version.
        /// </summary>
        /// <returns>True if saved successfully; otherwise false.</returns>
        public bool SaveVersion(string comment)
        {
            return Save(true, comment);
		}

        /// <summary>
        /// Saves the evaluation as with the given name and description into the given folder.
        /// </summary>
        /// <param name="name">The name of the evaluation.</param>
        /// <param name="folderId">The folder identifier.</param>
        /// <param name="description">The description of the evaluation.</param>
        /// <returns>True if saved successfully; otherwise false.</returns>
        public bool SaveAs(string name, Guid folderId, string description)
        {
	        return SaveAs(name, folderId, description, null, false);
        }

        /// <summary>
        /// Saves the given evaluation asd new version.
        /// </summary>
        /// <param name="name">The name of the evaluation.</param>
        /// <param name="folderId">The folder identifier.</param>
        /// <param name="description">The description of the evaluation.</param>
        /// <param name="comment">The comment for the new version.</param>
        /// <returns>True if saved successfully; otherwise false.</returns>
        public bool SaveVersionAs(string name, Guid folderId, string description, string comment)
        {
	        return SaveAs(name, folderId, description, comment, true);
        }

		private bool SaveAs(string name, Guid folderId, string description, string comment, bool isSaveVersion)
		{
			EvaluationVersionModel originalEvaluationVersion = null;
			EvaluationService originalEvaluationService = null;

			var originalUnsavedState = false;

			try
			{
				// A saved evaluation is copied into a new evaluation through a new service. The
				// original model and service are kept, so they can be restored if the save fails.
				// A new unsaved evaluation is renamed in place.
				if (!IsNewUnsavedEvaluation())
				{
					// in case we need to rollback
					originalEvaluationVersion = Evaluation;
					originalEvaluationService = EvaluationService;
					// The original service is not disposed here. It is kept for the rollback in
					// the catch block.
					EvaluationService = _evaluationServiceFactory.CreateNewEvaluationService(SecurityHandler.DatabaseConnectionString);
					Evaluation = EvaluationService.CreateEvaluationFromExisting(Evaluation);
				}

				originalUnsavedState = Evaluation.IsNewUnsavedEvaluation;
				Evaluation.IsNewUnsavedEvaluation = false;
				Evaluation.Folder = EvaluationService.GetFolder(folderId);
				Evaluation.Name = name;
				Evaluation.Description = description;
				Evaluation.SolratoUserCreatedBy = EvaluationService.GetUser(SecurityHandler.CurrentUser.UserId);
				Evaluation.CreatedDate = DateTimeOffset.Now;
				Evaluation.SolratoUserModifiedBy = EvaluationService.GetUser(SecurityHandler.CurrentUser.UserId);
				// Both dates are taken from the same timestamp, so a fresh copy has identical
				// created and modified times.
				Evaluation.ModifiedDate = Evaluation.CreatedDate;
				// The saved GxP mode follows the entity's published procedure flag.
				Evaluation.IsGxPMode = EvaluationEntity.IsGxPPublishedProcedure;
				UpdateEvaluationMetadata();

				return Save(isSaveVersion, comment);
			}
			catch (Exception)
			{
				// The unsaved flag is restored first, before the original model is possibly put
				// back.
				Evaluation.IsNewUnsavedEvaluation = originalUnsavedState;

				// Restore original state in case of problems
				if (originalEvaluationVersion != null)
				{
					EvaluationService = originalEvaluationService;
					Evaluation = originalEvaluationVersion;
					// The metadata and listeners are brought back in line with the restored
					// original.
					UpdateEvaluationMetadata();
					RaiseEvaluationChanged();
				}

				throw;
			}
		}

        private bool Save(bool isSaveVersion, string comment = null)
		{
            // With no open evaluation, nothing is saved and false is returned.
            if (Evaluation == null)
            {
                return false;
            }

			ProgressService.UpdateIndeterminate();
			// Persist changes of report point definitions beforehand
			EvaluationEntity.ReportPointDefinitions = ReportPointDefinitionsMapper.ToEntities(ReportPointGenerator.ReportPointDefinitions);

			// Persist changes of the run order
			EvaluationEntity.RunOrder = EvaluationData.Runs.ToList();
            Evaluation.Version = EvaluationService.GetVersion(SecurityHandler.Version.VersionId);
            Evaluation.Definition = EvaluationEntityVersionConverter.GetEvaluationEntityXmlFrom(EvaluationEntityRoot);
            Evaluation.DefinitionVersion = VersionedEvaluationNamespaces.VersionNumber;
            Evaluation.SolratoUserModifiedBy = EvaluationService.GetUser(SecurityHandler.CurrentUser.UserId);
			Evaluation.ModifiedDate = DateTimeOffset.Now;
			if (isSaveVersion)
			{
				Evaluation.Comment = comment;
			}

			var enumerableFeatures = EvaluationLoader.GetUsedFeaturesOfLoadedEvaluation();
			// Avoids a second enumeration when the loader already returns an array.
			var features = enumerableFeatures as Feature[] ?? enumerableFeatures.ToArray();
			FeatureMapper.UpdateEntityFeatures(features, Evaluation, new FeatureProvider(EvaluationService.GetAllEvaluationFeatures()));

			// Audit trail entries are prepared before PrepareForSave and committed or rolled back
			// together with the evaluation below.
			var auditTrailSaveHandler = new AuditTrailSaveHandler(Evaluation.AuditTrailEntrys, isSaveVersion, EvaluationAuditTrailLogger);
			auditTrailSaveHandler.UpdateAuditTrailEntities();
			Evaluation.PrepareForSave(isSaveVersion);

			// Runs after Definition has been set and before the database save, so an XML with an
			// unexpected namespace layout is never persisted.
			ValidateXmlNamespaceOccurrence(Evaluation.Definition);

			UpdateEvaluationMetadata();

			try
			{
				// The evaluation and the audit trail handler are committed only after the database
				// save succeeds. On any exception both are rolled back and the exception is
				// rethrown, so the caller sees the failure and no in-memory state claims a save
				// that did not happen.
				EvaluationService.Save();
				Evaluation.CommitSave();
				auditTrailSaveHandler.Commit();
			}
			catch (DatabaseUpdateFailedException)
			{
				Evaluation.RollbackSave(isSaveVersion);
				auditTrailSaveHandler.Rollback();
				throw;
			}
			catch (Exception)
			{
				Evaluation.RollbackSave(isSaveVersion);
				auditTrailSaveHandler.Rollback();
				throw;
			}

			RaiseEvaluationChanged();

            return true;
        }

		/// <inheritdoc />
		public AuditTrailDataModel CreateAuditTrailDataModel()
		{
			// Null asks for the audit trail of the draft. A saved version passes its own version
			// number.
			int? versionNumber = null;
			if (!Evaluation.IsDraftVersion)
			{
				versionNumber = Evaluation.VersionNumber;
			}

			IEnumerable<AuditTrATVModel> evaluationVersionModels =
				EvaluationService
					.GetAuditTrail(Evaluation.EvaluationId, versionNumber)
					.Select(CreateAuditTrailEvaluationVersionModelFromDalModel);
			IUser currentUser = SecurityHandler.CurrentUser;
			return new AuditTrailDataModel(evaluationVersionModels, currentUser.FullName, currentUser.Name);
		}

        private static AuditTrATVModel CreateAuditTrailEvaluationVersionModelFromDalModel(AuditTrATVDalModel auditTrailEvaluationVersionDal)
        {
			return AuditTrATVModel.Create(
				auditTrailEvaluationVersionDal.EvaluationVersionNumber,
				auditTrailEvaluationVersionDal.ModifiedDate,
				auditTrailEvaluationVersionDal.ModifiedBy.FullName,
				auditTrailEvaluationVersionDal.ModifiedBy.IdentityName,
				auditTrailEvaluationVersionDal.VersionComment,
				auditTrailEvaluationVersionDal
					.AuditTrailEntries
					.Select(a => new AuditTrEntryModel(a.ActionDate, a.Action)));
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "EvalEntity",
            Justification = "'EvalEntity' is a part of the clrNamespaceRoot.")]
        private static void ValidateXmlNamespaceOccurrence(string definition)
        {
			// Counts occurrences of the entity CLR namespace in the XML. The pattern is a regular
			// expression, so each dot matches any character. Exactly one occurrence is accepted.
			// Zero means the root namespace is missing, and more than one means a sub-node carries
			// its own xmlns. Both cases throw before anything is written to the database.
			int namespaceOccurences = Regex.Matches(definition, "Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity").Count;

            if (namespaceOccurences == 0)
            {
                throw new InvalidDataException("The serialized evaluation entity namespace does not contain the expected CLR namespace 'Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity'.");
            }

            if (namespaceOccurences > 1)
            {
				throw new InvalidDataException(
					"The serialized evaluation entity should have empty XML namespace (xmlns) attributes in all sub-nodes. The namespace 'Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity' is encountered " +
					namespaceOccurences.ToString(CultureInfo.CurrentCulture) + " times.");
			}
        }

		/// <summary>
        /// Reads the default fit settings.
        /// </summary>
        /// <returns>The default fit settings.</returns>
        public IEnumerable<FitSettingsEntity> ReadDefaultFitModelSettings()
        {
	        return EvaluationService.ReadDefaultFittingModelEntities(PredefinedFittingModelsFileName);
        }

        /// <summary>
        /// Closes this instance.
        /// </summary>
        public void Close()
        {
            // Closing with nothing open does nothing and raises no event.
            if (Evaluation == null)
            {
                return;
            }

            Evaluation = null;
			EvaluationData = null;
	        EvaluationEntityRoot = null;
			// Shared curve relations and report point definitions belong to the closed evaluation,
			// so they are cleared together with it.
			CurveRelationships.Clear();
			ReportPointGenerator.ReportPointDefinitions = null;
			if (EvaluationService != null)
            {
                EvaluationService.Dispose();
                EvaluationService = null;
            }

	        RaiseEvaluationChanged();
        }

        /// <summary>
        /// Determines whether [is new unsaved evaluation].
        /// </summary>
        /// <returns>True if the current evaluation is not saved yet; false otherwise.</returns>
        public bool IsNewUnsavedEvaluation()
        {
            return Evaluation.IsNewUnsavedEvaluation;
        }

        /// <summary>
        /// The status of the open evaluation version, read when asked.
        /// </summary>
        public string ArtifactStatus()
        {
            return _artifactSignatureProvider.ArtifactStatus(Evaluation.EvaluationId, Evaluation.IsNewUnsavedEvaluation ? null : Evaluation.VersionNumber,
                Evaluation.IsDraftVersion, Evaluation.IsGxPMode);
        }

        /// <summary>
        /// The signatures applied to the open evaluation version, read when asked.
        /// </summary>
        public IEnumerable<AppliedSignature> GetAppliedSignatures()
        {
            return _artifactSignatureProvider.AppliedSignatures(Evaluation.EvaluationId, Evaluation.VersionNumber);
        }

        /// <summary>
        /// Determines whether this instance has unsaved changes.
        /// </summary>
        /// <returns>Returns if the current evaluation has unsaved changes.</returns>
        public bool HasUnsavedChanges()
        {
            return HasUnsavedChanges(Evaluation, EvaluationEntityRoot);
        }

		/// <summary>
		/// Compares the last saved definition with the current entity. Both sides are serialized
		/// and converted by the same converter, so an entity loaded from an older definition format
		/// is compared in the current format. Without this, a format difference alone would count
		/// as an unsaved change. With no evaluation open, this returns false.
		/// </summary>
		private static bool HasUnsavedChanges(EvaluationVersionModel evaluation, EvaluationEntityRoot evaluationEntityRoot)
		{
			if (evaluation == null)
			{
				return false;
			}

			// It is necessary to convert the loaded entity into a new one,
			// because the loaded entity could be from an old version of the entity.
			// The comparison might then be wrong.
			var converter = new EvaluationEntityVersionConverter();
			var convertedLoadedEntity = converter.ConvertToEvaluationEntityRootFrom(evaluation.Definition);
			string serializedCurrentEntity = EvaluationEntityVersionConverter.GetEvaluationEntityXmlFrom(evaluationEntityRoot);
			var convertedCurrentEntity = converter.ConvertToEvaluationEntityRootFrom(serializedCurrentEntity);
			return !convertedLoadedEntity.IsDeepEqual(convertedCurrentEntity);
		}

		private void RaiseEvaluationChanged()
        {
            EvaluationChanged?.Invoke(this, EventArgs.Empty);
        }

        #region Private methods

        private void UpdateEvaluationMetadata()
        {
	        UpdateEvaluationMetadataProperties();
        }

        private void UpdateEvaluationMetadataProperties()
        {
	        var evaluationMetadata = EvaluationData.EvaluationMetadata;

	        // Without a folder, the previous folder path in the metadata is kept.
	        if (Evaluation.Folder != null)
	        {
		        evaluationMetadata.FullFolderPath = GetFolderPath(Evaluation.Folder.FolderId);
	        }

	        evaluationMetadata.Name = Evaluation.Name;
	        // A new unsaved evaluation shows no version number.
	        evaluationMetadata.VersionNumber = Evaluation.IsNewUnsavedEvaluation ? null : Evaluation.VersionNumber;
	        evaluationMetadata.Description = Evaluation.Description;
	        evaluationMetadata.ModifiedDate = Evaluation.ModifiedDate;
	        evaluationMetadata.CreatedDate = Evaluation.CreatedDate;
	        evaluationMetadata.SolratoUserModifiedBy = Evaluation.SolratoUserModifiedBy;
	        evaluationMetadata.SolratoUserCreatedBy = Evaluation.SolratoUserCreatedBy;
	        evaluationMetadata.SoftwareName = Evaluation.Version?.ProductName;
	        evaluationMetadata.SoftwareVersion = Evaluation.Version?.SoftwareVersion;
	        evaluationMetadata.ArtifactStatusProvider = this;
	        evaluationMetadata.AppliedSignaturesProvider = this;
        }

		[System.Diagnostics.CodeAnalysis.SuppressMessage(
			"Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification =
					"The method opens the runs, which by nature gives many dependencies. Also the method doesn't look so complex when reading the code.")]
		private OpenResult PrepareRuns(IReadOnlyCollection<EvaluationPropertiesChipSpotEntity> templateChipSpotEdits)
        {
            if (Cancelled)
            {
                return OpenResult.Cancel;
            }

	        // This short-lived service is used only to read the runs and is disposed when the
	        // method ends. It is separate from EvaluationService, which is kept for saving.
	        using (EvaluationService evaluationService = _evaluationServiceFactory.CreateNewEvaluationService(SecurityHandler.DatabaseConnectionString))
	        {
				bool curvesLoaded = false;

				var definedRunOrder = EvaluationEntity.RunOrder;
				// Runs are sorted by their position in RunOrder. OrderBy is stable, and a run
				// missing from RunOrder gets IndexOf -1, so such runs come first in database
				// order. For example, with RunOrder [B, A] and runs A, B, C, the result is C, B,
				// A.
				var runs = evaluationService
					.GetWholeRuns(Evaluation.RunIds)
					.OrderBy(r => definedRunOrder.IndexOf(r.RunId))
					.ToList();

				// Each curve converts only its own data, so the curves can be processed in
				// parallel. This must finish before the chip spot template and curve creation
				// below read the values.
				Parallel.ForEach(runs.SelectMany(run => run.Cycles).SelectMany(cycles => cycles.Curves), (currentCurve) =>
				{
					// set data back from byte array
					CurveExtensions.ConvertByteToDouble(currentCurve);
				});

				if (templateChipSpotEdits != null)
				{
					ChipSpotTemplateApplier.Apply(templateChipSpotEdits, EvaluationEntity, runs);
				}

				var immobilizationRunNames = new ImmobilizationRunNames(
						evaluationService.GetImmobilizationRunNames(runs));

				// Runs without any curve are dropped before indexing. The index i passed to
				// DataModelFactoryRun is therefore the position among the runs that have curves,
				// not the position in RunOrder.
				var runList = runs.Where(ContainsCurves).ToList();
				var factoryRuns = new List<DataModelFactoryRun>();
				for (var i = 0; i < runList.Count; i++)
				{
					var currentRun = runList[i];
					var folderPath = GetFolderPath(currentRun.Folder.FolderId);
					var publishedFolderId = currentRun.PublishedVersion?.PublishedProcedure?.FolderId;
					// A run without a published procedure folder gets an empty path instead of
					// null.
					var publishedFolderPath = publishedFolderId != null
												? GetPublishedFolderPath(publishedFolderId.Value)
												: String.Empty;
					factoryRuns.Add(new DataModelFactoryRun(currentRun, i, folderPath, publishedFolderPath));
				}

				curvesLoaded = DataModelFactory.CreateCurves(factoryRuns, EvaluationData, immobilizationRunNames);
				// Cancellation is checked again after curve creation, because the cancel request
				// can arrive while curves are being built.
				if (Cancelled)
                {
                    return OpenResult.Cancel;
                }

                if (curvesLoaded == false)
                {
                    return OpenResult.NoCurves;
                }

                return OpenResult.OK;
            }
        }

		private static bool ContainsCurves(Run run)
		{
			return run.Cycles.SelectMany(cy => cy.Curves).Any();
		}

		protected virtual string GetFolderPath(Guid folderId)
		{
			using (var service = new EvaluationService(SecurityHandler.DatabaseConnectionString))
			{
				return service.GetFolderPath(folderId);
			}
		}

		protected virtual string GetPublishedFolderPath(Guid folderId)
		{
			using (var service = new EvaluationService(SecurityHandler.DatabaseConnectionString))
			{
				return service.GetPublishedFolderPath(folderId);
			}
		}

		/// <summary>
		/// Handles cancel requests to the progress service.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void CancelRequestedHandler(object sender, EventArgs e)
		{
			Cancelled = true;
		}

	    #endregion

		#region IDisposable Members

		/// <summary>
		/// Performs application-defined tasks associated with freeing, releasing, or
		/// resetting unmanaged resources.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Release or reset unmanaged resources.
		/// </summary>
		/// <param name="disposing">if set to <c>true</c> to release both managed and unmanaged resources.</param>
		/// <remarks>
		/// This Dispose follows the suggested pattern for including unmanaged
		/// resources.
		/// </remarks>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Unregister events
				if (ProgressService != null)
				{
					ProgressService.CancelRequested -= CancelRequestedHandler;
					ProgressService = null;
				}

				if (MarkerTemplateService != null)
				{
					MarkerTemplateService.Dispose();
					MarkerTemplateService = null;
				}

				// The public property returns the same field, so this tests
				// _evaluationTemplateDataManager.
				if (EvaluationTemplateDataManager != null)
				{
					_evaluationTemplateDataManager.Dispose();
					_evaluationTemplateDataManager = null;
				}

				_artifactSignatureProvider?.Dispose();
			}
		}

		#endregion

		#region public properties

		/// <summary>
		/// Occurs when the evaluation changed.
		/// </summary>
		public event EventHandler EvaluationChanged;

		/// <summary>
		/// Gets or sets the evaluation audit trail logger.
		/// </summary>
		protected IAuditTrailLogger EvaluationAuditTrailLogger
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets or sets the evaluation version model.
		/// </summary>
		protected EvaluationVersionModel Evaluation
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets or sets the evaluation entity root.
		/// </summary>
		protected EvaluationEntityRoot EvaluationEntityRoot
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets or sets the evaluation entity.
		/// </summary>
		/// <value>The evaluation entity.</value>
		private EvaluationEntity EvaluationEntity
		{
			get { return EvaluationEntityRoot?.EvaluationEntity; }
			// Needs EvaluationEntityRoot to be set, while the getter returns null when there is no
			// root.
			set { EvaluationEntityRoot.EvaluationEntity = value; }
		}

		/// <summary>
		/// Gets or sets the evaluation service.
		/// </summary>
		private EvaluationService EvaluationService
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the evaluation loader.
		/// </summary>
		private IEvaluationLoader EvaluationLoader
		{
			get;
			set;
		}

		/// <summary>
		/// Gets the report point generator.
		/// </summary>
		private IReportPointGenerator ReportPointGenerator
		{
			get;
		}

		/// <summary>
		/// Gets the despiker.
		/// </summary>
		private IDespiker Despiker
		{
			get;
		}

		/// <summary>
		/// Gets the curve relationships for curve sharing operations.
		/// </summary>
		private ICurveRelationships CurveRelationships
		{
			get;
		}

		/// <summary>
		/// Gets the name of the predefined fitting models file.
		/// </summary>
		private string PredefinedFittingModelsFileName
		{
			get;
		}

		/// <summary>
		/// Gets or sets the progress service.
		/// </summary>
		/// <value>The progress service.</value>
		private IProgressService ProgressService
		{
			get;
			set;
		}

		/// <summary>
		/// Gets the security handler.
		/// </summary>
		/// <value>The security handler.</value>
		private ISecurityHandler SecurityHandler
		{
			get;
		}

		/// <summary>
		/// Set from CancelRequestedHandler, which the progress service can raise while an open is
		/// running. It is read between loading steps, so every read and write goes through _lock.
		/// </summary>
		private bool Cancelled
		{
			get
			{
				lock (_lock)
				{
					return _cancelled;
				}
			}

			set
			{
				lock (_lock)
				{
					_cancelled = value;
				}
			}
		}

		private bool _cancelled;

		/// <summary>
		/// Gets the evaluation name.
		/// </summary>
		/// <value>The evaluation name.</value>
		public string EvaluationName
		{
			get { return Evaluation?.Name; }
		}

		/// <summary>
		/// Gets the evaluation description.
		/// </summary>
		/// <value>The evaluation description.</value>
		public string EvaluationDescription
		{
			// Unlike EvaluationName and EvaluationId, this reads Evaluation without a null check,
			// so it needs an open evaluation.
			get { return Evaluation.Description; }
		}

		/// <summary>
		/// Gets the evaluation identifier.
		/// </summary>
		/// <value>The evaluation identifier.</value>
		public Guid EvaluationId
		{
			// Guid.Empty stands for "no evaluation open".
			get { return Evaluation?.EvaluationId ?? Guid.Empty; }
		}

		/// <summary>
		/// Gets evaluation data.
		/// </summary>
		/// <value>Evaluation data.</value>
		public EvaluationData EvaluationData
		{
			get;
			private set;
		}

		/// <summary>
		/// Returns <c>true</c> if current evaluation has a draft version stored in the database.
		/// </summary>
		public bool HasDraftVersion => Evaluation.IsDraftVersion;

		private MarkerTemplateService _markerTemplateService;

		/// <summary>
		/// Gets or sets the marker template service.
		/// </summary>
		/// <value>The marker template service.</value>
		protected MarkerTemplateService MarkerTemplateService
		{
			// Created on first access with the current connection string and disposed in Dispose.
			get { return _markerTemplateService ?? (_markerTemplateService = new MarkerTemplateService(SecurityHandler.DatabaseConnectionString)); }
			set { _markerTemplateService = value; }
		}

		private MarkerTemplates _markerTemplates;

		/// <summary>
		/// Gets the marker templates.
		/// </summary>
		/// <value>The marker templates.</value>
		public IMarkerTemplates MarkerTemplates
		{
			// Created once with the user who is current at first access.
			get { return _markerTemplates ?? (_markerTemplates = new MarkerTemplates(MarkerTemplateService, SecurityHandler.CurrentUser)); }
		}

		private EvaluationTemplateDataManager _evaluationTemplateDataManager;

		/// <summary>
		/// Gets the evaluation template data manager.
		/// </summary>
		/// <value>The evaluation template data manager.</value>
		public IEvaluationTemplateDataManager EvaluationTemplateDataManager
		{
			get { return _evaluationTemplateDataManager; }
		}

		/// <summary>
		/// Gets the evaluation entity mapper for GxP to non GxP well as the other way around.
		/// </summary>
		/// <value>The evaluation entity mapper.</value>
		public IEvaluationEntityMapper GxpToNonGxpMapper { get; }

		#endregion
	}
}
