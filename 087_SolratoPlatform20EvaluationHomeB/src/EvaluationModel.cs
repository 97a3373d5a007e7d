/*
 * Wraps an evaluation entity as a tree model whose children are evaluation item models, each built
 * by a factory from the entity's own child entities. It holds the shared managers for markers,
 * curve filters, solvent correction, report points and export. Items are added, cloned, removed
 * and moved here, and each add or remove is written both to the log and to the audit trail. Marker
 * manager events are re-raised as this model's own events, with curve keys turned into curve
 * names. Applying a template is a three-call sequence: ApplyGlobalItemsEvaluationTemplate, then
 * ApplyEvaluationItemsEvaluationTemplate, then AddEvaluationTemplateMessages, which saves the
 * collected messages into the entity and ends the sequence.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Solrato.Platform20.Common.FeatureManagement;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationTemplate;
using Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail.Providers;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels.VariableEdit;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods;
using Solrato.Platform20.Evaluation.EvaluationManagement.Export.DataModels.ReportPointTable;
using Solrato.Platform20.Evaluation.EvaluationManagement.Features;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item.DataProviders;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Manager;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointDefinition;
using Solrato.Platform20.Evaluation.EvaluationMethodBusiness.Models;
using Solrato.Platform20.Evaluation.EvaluationMethodBusiness.Models.EvaluationMethodCreation;
using Solrato.Platform20.Evaluation.EvaluationMethodBusiness.Models.EvaluationMethodDialog;
using Solrato.Platform20.Evaluation.EvaluationMethodBusiness.Models.Template;
using Solrato.Platform20.Evaluation.HomeBusiness.Models.EvaluationItemFactory;
using Solrato.Platform20.Evaluation.ReportPointDefinitionsEditor.Models;
using Solrato.Platform20.Evaluation.ReportDataExport.ExportService;
using Solrato.Platform20.Evaluation.SolventCorrectionEditor.Models;
using Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models;
using Solrato.Platform20.Evaluation.VariableEditor.Models;

namespace Solrato.Platform20.Evaluation.HomeBusiness.Models
{
	public class EvaluationModel : ItemModelBase, IEvaluationItemModelFactoryCallback, IDisposable, IFeatureOwner, IPendingResultStatusProvider, IEvaluationTemplateEvaluationModel, IEvaluationTemplateSequenceCallback
	{
		/// <summary>
		/// Per-type logger that receives the detailed add and remove messages; the audit trail gets
		/// the shorter form of the same message.
		/// </summary>
		private readonly ILogger _logger;

		private readonly VariableEditorModelFactory _variableEditorFactory;
		private readonly IEnumerable<ReportToolDataModel> _reportToolDataModels;

		private readonly EvaluationMethodCreator _evaluationMethodCreator;

		/// <summary>
		/// Not readonly because it only lives during a template application: created in
		/// ApplyGlobalItemsEvaluationTemplate and reset to null in AddEvaluationTemplateMessages.
		/// </summary>
		private EvaluationTemplateLogger _evaluationTemplateLogger;

		private readonly IEvaluationModelDataProvider _dataProvider;

		private readonly EvaluationItemModelFactory _evaluationItemModelFactory;

		/// <summary>
		/// Non-null only between ApplyGlobalItemsEvaluationTemplate and
		/// AddEvaluationTemplateMessages, so it also marks that a template application is in
		/// progress.
		/// </summary>
		private EvaluationTemplateModel _onlyForApplyEvaluationTemplateModel;
		private readonly IMachineLearningForEvaluationItemDataManager _machineLearningForEvaluationItemDataManager;

		/// <summary>
		/// Stores every collaborator, subscribes to three marker manager events and builds the
		/// child item models last. The item factory field must already be set when
		/// AddEvaluationItems runs. The three subscriptions are removed again in Dispose.
		/// </summary>
		public EvaluationModel(EvaluationEntity entity,
									IEvaluationModelDataProvider dataProvider,
									IMachineLearningForPredictionModelsEditorDataManager machineLearningForPredictionModelsEditorDataManager,
									IMachineLearningForEvaluationItemDataManager machineLearningForEvaluationItemDataManager,
									CurveFilterManager curveFilterManager,
									Evaluation.EvaluationManagement.Marker.Model.MarkerTemplatesModel markerTemplatesModel,
									MarkerManager markerManager,
									SolventCorrectionModel solventCorrectionModel,
									EvaluationItemModelFactory evaluationItemModelFactory,
									NewEvaluationItemModel newEvaluationItemModel,
									IEvaluationUnsavedChangesChecker evaluationUnsavedChangesChecker,
									ReportPointDefinitionsEditorModel reportPointDefinitionsEditorModel,
									VariableEditorModelFactory variableEditorModelFactory,
									EvaluationMethodCreator evaluationMethodCreator,
									EvaluationExportModel evaluationExportModel,
									IEnumerable<ReportToolDataModel> reportToolDataModels,
									ChipEditsProvider chipEditsProvider,
									VariableEditsProvider variableEditsProvider,
									bool isGxPMode,
									IGxPFeature gxpFeature,
									IAuditTrailLogger auditTrailLogger,
									IAuditTrailProvider auditTrailProvider,
									IConcentrationUnitProvider concentrationUnitProvider,
									IConcentrationUnitDisplayNameProvider concentrationUnitDisplayNameProvider)
		{
			_logger = LogManager.Instance.GetLogger(GetType());
			Entity = entity;
			CurveFilterManager = curveFilterManager;
			MarkerTemplatesModel = markerTemplatesModel;
			MarkerManager = markerManager;
			// Each handler attached here has a matching detach in Dispose; adding a fourth
			// subscription needs a matching line there too.
			MarkerManager.GlobalUpdatesConfirmationRequest += MarkerManager_GlobalUpdatesConfirmationRequest;
			MarkerManager.EditMarkerDefinitionsRequest += MarkerManager_EditMarkerDefinitionsRequest;
			MarkerManager.AssignmentsDenied += MarkerManager_AssignmentsDenied;
			SolventCorrectionModel = solventCorrectionModel;
			_dataProvider = dataProvider;
			_evaluationItemModelFactory = evaluationItemModelFactory;
			NewEvaluationItemModel = newEvaluationItemModel;
			MachineLearningForPredictionModelsEditorDataManager = machineLearningForPredictionModelsEditorDataManager;
			_machineLearningForEvaluationItemDataManager = machineLearningForEvaluationItemDataManager;
			EvaluationUnsavedChangesChecker = evaluationUnsavedChangesChecker;
			ReportPointDefinitionsEditorModel = reportPointDefinitionsEditorModel;
			_variableEditorFactory = variableEditorModelFactory;
			_evaluationMethodCreator = evaluationMethodCreator;
			ExportModel = evaluationExportModel;
			_reportToolDataModels = reportToolDataModels;
			IsGxPMode = isGxPMode;
			GxPFeature = gxpFeature;
			AuditTrailLogger = auditTrailLogger;
			AuditTrailProvider = auditTrailProvider;

			ChipEditsProvider = chipEditsProvider;
			VariableEditsProvider = variableEditsProvider;
			ConcentrationUnitProvider = concentrationUnitProvider;
			ConcentrationUnitDisplayNameProvider = concentrationUnitDisplayNameProvider;

			// Creates one item model per child entity, in the entity's order, so child indices in
			// the model and the entity start out aligned.
			AddEvaluationItems();
		}

		/// <summary>
		/// Gets the model entity.
		/// </summary>
		public EvaluationEntity Entity
		{
			// Typed view over the base entity; the getter's cast throws if the base entity was set
			// to another entity type.
			get { return (EvaluationEntity)EntityBase; }

			set { EntityBase = value; }
		}

		public IEvaluationPropertiesDataProvider EvaluationPropertiesDataProvider
		{
			get { return _dataProvider.EvaluationPropertiesDataProvider; }
		}

		public IRunStatusProvider RunStatusProvider
		{
			get { return _dataProvider.RunStatusProvider; }
		}

		/// <summary>
		/// Gets the marker templates.
		/// </summary>
		public MarkerTemplatesModel MarkerTemplatesModel { get; }

		/// <summary>
		/// Gets the marker manager.
		/// </summary>
		public MarkerManager MarkerManager { get; private set; }

		/// <summary>
		/// Gets the filter model.
		/// </summary>
		public CurveFilterManager CurveFilterManager { get; set; }

		public IEvaluationTemplateEvaluationItemModelFactory EvaluationItemModelFactory
		{
			get { return _evaluationItemModelFactory; }
		}

		/// <summary>
		/// Every child is treated as an EvaluationItemModel; Cast throws during enumeration if any
		/// child is of another type.
		/// </summary>
		public IEnumerable<EvaluationItemModel> EvaluationItemModels
		{
			get { return Children.Cast<EvaluationItemModel>(); }
		}

		public IEvaluationUnsavedChangesChecker EvaluationUnsavedChangesChecker { get; }

		public bool IsGxPMode { get; }
		public IAuditTrailLogger AuditTrailLogger { get; }
		public IAuditTrailProvider AuditTrailProvider { get; }

		public ChipEditsProvider ChipEditsProvider { get; }
		public VariableEditsProvider VariableEditsProvider { get; }

		/// <summary>
		/// Null outside a template application, so callers must allow for a null logger.
		/// </summary>
		public IEvaluationTemplateLogger EvaluationTemplateLogger
		{
			get { return _evaluationTemplateLogger; }
		}

		/// <summary>
		/// Gets the solvent correction model.
		/// </summary>
		public SolventCorrectionModel SolventCorrectionModel { get; set; }

		public ReportPointDefinitionsEditorModel ReportPointDefinitionsEditorModel { get; }
		public NewEvaluationItemModel NewEvaluationItemModel { get; }
		public EvaluationExportModel ExportModel { get; }
		public IMachineLearningForPredictionModelsEditorDataManager MachineLearningForPredictionModelsEditorDataManager { get; }
		public IConcentrationUnitProvider ConcentrationUnitProvider { get; }
		public IConcentrationUnitDisplayNameProvider ConcentrationUnitDisplayNameProvider { get; }

		// sonst ist beim Templateapplier nur das letzte Template ausgewertet worden
		public bool AllowAutomaticAdditionOfVariableEditorColumns
		{
			// Returns false only while a template is being applied whose variable editor model
			// already lists shown columns; with no template pending, or with no shown columns,
			// automatic column addition is allowed.
			get { return _onlyForApplyEvaluationTemplateModel == null || !_onlyForApplyEvaluationTemplateModel.VariableEditorModel.ShownColumns.Any(); }
		}

		public IEnumerable<string> RunNames()
		{
			// Lazy projection, so the names reflect the run metadata at the moment of enumeration.
			return EvaluationPropertiesDataProvider.RunMetadataModels.Select(r => r.Name);
		}

		public IReadOnlyCollection<EvaluationTemplateMessageModel> EvaluationTemplateMessages
		{
			get
			{
				// Builds a new read-only list on every get, mapping each stored message type to
				// the model enum by name.
				return Entity.EvaluationTemplateMessages.Select(e => new EvaluationTemplateMessageModel(e.MessageType.MapByName<EvaluationTemplateMessageType>(), e.ItemName, e.Arguments)).ToList().AsReadOnly();
			}
		}

		public IEvaluationTemplateReportToolDataModel GetEvaluationTemplateReportToolDataModel(ReportToolReportType reportType)
		{
			return GetReportToolDataModel(reportType);
		}

		public ReportToolDataModel GetReportToolDataModel(ReportToolReportType reportType)
		{
			// Single throws if no report tool model, or more than one, matches the report type.
			return _reportToolDataModels.Single(r => r.ReportType == reportType);
		}

		public ReportPointTableFactory CreateExportReportPointTableFactory()
		{
			// The table factory is given the included curves already sorted by a freshly created
			// curve provider.
			return new ReportPointTableFactory(CreateEvaluationSortedCurveProvider().SortedCurves);
		}

		public EvaluationSortedCurveProvider CreateEvaluationSortedCurveProvider()
		{
			// A new provider is built on each call from the included curves at that moment.
			return new EvaluationSortedCurveProvider(_dataProvider.CurveProvider.IncludedCurves);
		}

		public void UpdateSolventCorrection()
		{
			SolventCorrectionModel.UpdateAfterChannelsChanged();
		}

		public VariablesModel CreateVariablesModel(IVariablesModelCallback callback, IGxPFeature gxPFeature)
		{
			// Passes the current variable edits together with the entity's stored variable edit
			// data into the factory.
			return _variableEditorFactory.Create(VariableEditsProvider.VariableEdits, Entity.VariableEditEntity, callback, gxPFeature);
		}

		public EvaluationMethodDialogModel CreateEvaluationMethodModel()
		{
			return new EvaluationMethodDialogModel(_evaluationMethodCreator);
		}

		public void ApplyGlobalItemsEvaluationTemplate(EvaluationTemplateModel evaluationTemplateModel)
		{
			// Each application starts with a new logger, so messages from an earlier unfinished
			// application are dropped.
			_evaluationTemplateLogger = new EvaluationTemplateLogger();

			// Kept so the item step and the column rule above can read the same template later.
			_onlyForApplyEvaluationTemplateModel = evaluationTemplateModel;

			EvaluationTemplateApplier.ApplyGlobalItems(_onlyForApplyEvaluationTemplateModel, this, _evaluationTemplateLogger);
		}

		public void ApplyEvaluationItemsEvaluationTemplate()
		{
			// Does nothing unless ApplyGlobalItemsEvaluationTemplate has run and
			// AddEvaluationTemplateMessages has not yet cleared the template.
			if (_onlyForApplyEvaluationTemplateModel == null)
			{
				return;
			}

			EvaluationTemplateApplier.ApplyEvaluationItemsAndExport(_onlyForApplyEvaluationTemplateModel, this, _machineLearningForEvaluationItemDataManager, _evaluationTemplateLogger);
		}

		public void AddEvaluationTemplateMessages()
		{
			// No template application was started, so there is nothing to save.
			if (_evaluationTemplateLogger == null)
			{
				return;
			}

			foreach (EvaluationTemplateMessageModel message in _evaluationTemplateLogger.Messages)
			{
				AddEvaluationTemplateMessage(message);
			}

			// Clearing both fields ends the application; a later
			// ApplyEvaluationItemsEvaluationTemplate becomes a no-op until a new global step runs.
			_onlyForApplyEvaluationTemplateModel = null;
			_evaluationTemplateLogger = null;
		}

		private void AddEvaluationTemplateMessage(EvaluationTemplateMessageModel message)
		{
			// Appends to the entity's list itself, so the messages are persisted with the entity;
			// null arguments stay null, others are copied into a new array.
			List<EvaluationTemplateMessageEntity> entities = Entity.EvaluationTemplateMessages;
			entities.Add(new EvaluationTemplateMessageEntity
			{
				MessageType = message.MessageType.MapByName<EvaluationTemplateMessageTypeDal>(),
				ItemName = message.ItemName,
				Arguments = message.Arguments?.ToArray()
			});
		}

		private void AddEvaluationItems()
		{
			Entity.Children.ForEach(entity => AddEvaluationItem(_evaluationItemModelFactory.CreateEvaluationItemModel(entity)));
		}

		private void AddEvaluationItem(EvaluationItemModel evaluationItem)
		{
			// Adds only to the model's children; the entity child already exists because these
			// models are built from entity children.
			Children.Add(evaluationItem);
		}

		public void AddNewEvaluationItem(EvaluationItemModel model, string defaultName)
		{
			// Both arguments are checked up front because CreateName and Truncate read
			// defaultName's length.
			if (model == null)
			{
				throw new ArgumentNullException(nameof(model));
			}

			if (defaultName == null)
			{
				throw new ArgumentNullException(nameof(defaultName));
			}

			// With an empty suffix the name is the default plus a counter: for default "Kinetics"
			// the first free of "Kinetics 1", "Kinetics 2" and so on is chosen.
			model.Name = CreateName(defaultName, string.Empty);
			AddChildCreate(model);

			// Logged as "Added item: 'Kinetics 1'" in the audit trail; the log line also carries
			// the item count and type.
			LogAddRemoveEvalItem(model, false, false);

			RaiseNewEvaluationItemAdded(new EvaluationItemEventArgs(model));
		}

		public void AddClonedEvaluationItem(ItemEntityBase entity)
		{
			if (entity == null)
			{
				throw new ArgumentNullException(nameof(entity));
			}

			// A fresh Id keeps the clone apart from its source, since curve filters are removed by
			// item Id.
			entity.Id = Guid.NewGuid();
			// For a source named "Fit" this yields "Fit clone 1", or "Fit clone 2" if that name is
			// taken.
			entity.Name = CreateName(entity.Name, " clone");
			// A clone is never marked as a published procedure, whatever the source was.
			entity.IsGxPPublishedProcedure = false;

			EvaluationItemModel newModel = _evaluationItemModelFactory.CreateEvaluationItemModel(entity);
			AddChildCreate(newModel);

			LogAddRemoveEvalItem(newModel, true, false);

			RaiseNewEvaluationItemAdded(new EvaluationItemEventArgs(newModel));
		}

		/// <summary>
		/// Releases only the marker model and curve filter of the item; the item stays in Children.
		/// A null item is ignored.
		/// </summary>
		public void RemoveHiddenItem(EvaluationItemModel evaluationItemModel)
		{
			if (evaluationItemModel == null)
			{
				return;
			}

			MarkerManager.RemoveMarkerModel(evaluationItemModel.MarkerModel);
			CurveFilterManager.Remove(evaluationItemModel.Id);
		}

		public void RemoveItem(EvaluationItemModel evaluationItemModel)
		{
			// Walks backwards so RemoveChildAt does not shift indices not yet visited; every
			// occurrence of the item is removed and logged.
			for (int i = Children.Count - 1; i >= 0; i--)
			{
				if (Children[i] == evaluationItemModel)
				{
					RemoveChildAt(i);
					MarkerManager.RemoveMarkerModel(evaluationItemModel.MarkerModel);

					LogAddRemoveEvalItem(evaluationItemModel, false, true);
				}
			}

			// The curve filter entry is removed even if the item was not among the children, as
			// long as it is not null.
			if (evaluationItemModel != null)
			{
				CurveFilterManager.Remove(evaluationItemModel.Id);
			}
		}

		private void LogAddRemoveEvalItem(EvaluationItemModel evaluationItemModel, bool isAddClone, bool isRemove)
		{
			// Called after the change, so the item count in the detailed message is the count
			// after the add or remove.
			_logger.Info(LogMessageAddRemoveEvalItem(evaluationItemModel, isAddClone, isRemove, true));

			AuditTrailLogger.AddLogEntry(LogMessageAddRemoveEvalItem(evaluationItemModel, isAddClone, isRemove, false));
		}

		private string LogMessageAddRemoveEvalItem(EvaluationItemModel model, bool isAddClone, bool isRemove, bool isDetailed)
		{
			string operation = isRemove
				? "Removed"
				: "Added";

			string clone = isAddClone
				? " cloned"
				: string.Empty;

			// For a removal with isDetailed false this gives "Removed item: 'Fit'"; a clone gives
			// "Added cloned item: 'Fit clone 1'".
			string message = string.Format(CultureInfo.CurrentCulture, "{0}{1} item: '{2}'", operation, clone, model.Name);

			if (isDetailed)
			{
				// Detailed form appends the current child count and the model's runtime type, e.g.
				// ". Items#: 3 Type: ...".
				message += string.Format(CultureInfo.CurrentCulture, ". Items#: {0} Type: {1}", Children.Count, model.GetType());
			}

			return message;
		}

		public bool HasPendingResultUpdates
		{
			// True as soon as any single item reports pending updates; false when there are no
			// items.
			get { return EvaluationItemModels.Any(i => i.HasPendingResultUpdates); }
		}

		/// <summary>
		/// The counter always starts at 1, so even a name not in use gets a suffix. Names are
		/// compared case-insensitively against all current items. The base is truncated so the
		/// whole name stays within 100 characters: a 120-character base with suffix " clone 1" (8
		/// characters) is cut to 89 characters plus "...", giving 100.
		/// </summary>
		private string CreateName(string part1, string part2)
		{
			string name;
			int i = 0;
			do
			{
				i++;

				string part3 = string.Format(NumberFormatInfo.CurrentInfo, "{0} {1}", part2, i);
				string part1Temp = Truncate(part1, 100 - part3.Length);

				name = part1Temp + part3;
			} while (EvaluationItemModels.Any(model => string.Compare(model.Name, name, StringComparison.OrdinalIgnoreCase) == 0));

			return name;
		}

		private static string Truncate(string text, int maxLength)
		{
			if (text.Length <= maxLength)
			{
				return text;
			}

			// Reached only when text is longer than maxLength; a limit below 3 leaves no room for
			// the ellipsis and throws.
			if (maxLength < "...".Length)
			{
				throw new ArgumentException("Too short max length.", nameof(maxLength));
			}

			return text.Substring(0, maxLength - "...".Length) + "...";
		}

		/// <summary>
		/// Raise the <see cref="NewEvaluationItemAdded"/> event.
		/// </summary>
		/// <param name="e">The <see cref="EvaluationItemEventArgs"/> event argument.</param>
		private void RaiseNewEvaluationItemAdded(EvaluationItemEventArgs e)
		{
			NewEvaluationItemAdded?.Invoke(this, e);
		}

		public event EventHandler<EvaluationItemEventArgs> NewEvaluationItemAdded;

		private void MarkerManager_GlobalUpdatesConfirmationRequest(object sender, EvaluationManagement.Marker.Manager.GlobalUpdatesConfirmationRequestEventArgs e)
		{
			// Owner names go in the new args alongside the original marker manager args, so a
			// handler of this model's event can reach both.
			var globalUpdatesConfirmationRequestEventArgs = new GlobalMarkerUpdatesConfirmationRequestEventArgs(e.PendingGlobalUpdatesOwners.Select(m => m.Name).ToList(), e);
			RaiseGlobalMarkerUpdatesConfirmationRequest(globalUpdatesConfirmationRequestEventArgs);
		}

		private void MarkerManager_EditMarkerDefinitionsRequest(object sender, EventArgs e)
		{
			RaiseEditMarkerDefinitionsRequest();
		}

		private void MarkerManager_AssignmentsDenied(object sender, EvaluationManagement.Marker.Manager.AssignmentsDeniedEventArgs e)
		{
			// Keyed by owner name; a later owner with the same name replaces the earlier entry.
			var denies = new Dictionary<string, DeniedAssignmentsCollection>();
			foreach (KeyValuePair<IMarkerModelOwner, EvaluationManagement.Marker.Manager.MarkerAssignmentCollection> denied in e.DeniedAssignments)
			{
				// Each denied assignment's curve key is resolved to its curve origin and formatted
				// as a semicolon curve description.
				var curveNames = denied.Value.Select(ma => EvaluationManagement.CurveLogic.CurveIdentifierStringProvider.SemicolonCurveInfo(FindCurve(ma.CurveKey).CurveOrigin)).ToList().AsReadOnly();
				denies[denied.Key.Name] = new DeniedAssignmentsCollection(curveNames);
			}

			RaiseMarkerAssignementsDenied(new MarkerAssignmentsDeniedEventArgs(denies));
		}

		private ICurveDataModel FindCurve(EvaluationManagement.CurveLogic.IKey curveKey)
		{
			// Single throws if the key matches no included curve or more than one.
			return _dataProvider.CurveProvider.IncludedCurves.Single(c => c.CurveKey.Equals(curveKey));
		}

		private void RaiseGlobalMarkerUpdatesConfirmationRequest(GlobalMarkerUpdatesConfirmationRequestEventArgs e)
		{
			GlobalMarkerUpdatesConfirmationRequest?.Invoke(this, e);
		}

		private void RaiseEditMarkerDefinitionsRequest()
		{
			EditMarkerDefinitionsRequest?.Invoke(this, EventArgs.Empty);
		}

		private void RaiseMarkerAssignementsDenied(MarkerAssignmentsDeniedEventArgs args)
		{
			MarkerAssignmentsDenied?.Invoke(this, args);
		}

		public event EventHandler<GlobalMarkerUpdatesConfirmationRequestEventArgs> GlobalMarkerUpdatesConfirmationRequest;
		public event EventHandler EditMarkerDefinitionsRequest;
		public event EventHandler<MarkerAssignmentsDeniedEventArgs> MarkerAssignmentsDenied;

		/// <summary>
		/// Collects the features of every item first, then adds the dual injection feature if the
		/// report point definitions and the run data both call for it.
		/// </summary>
		public IEnumerable<Feature> GetUsedFeatures()
		{
			var features = new List<Feature>();
			foreach (EvaluationItemModel model in EvaluationItemModels)
			{
				features.AddRange(model.GetUsedFeatures());
			}

			features.AddRange(GetUsedDualFeatureForReportPointsInRun(GetReportPointDefinitionsModel(), _dataProvider));

			return features;
		}

		private ReportPointDefinitionsModel GetReportPointDefinitionsModel()
		{
			return ReportPointDefinitionsEditorModel.ReportPointDefinitionsModelDependentOnEditState;
		}

		/// <summary>
		/// Unlike the private variant, this checks only the definitions and does not look at
		/// whether the runs offer dual injections.
		/// </summary>
		public static IEnumerable<Feature> GetUsedDualFeatureForReportPointDefinitions(ReportPointDefinitionsModel reportPointDefinitionsModel)
		{
			var features = new List<Feature>();

			if (IsDualInjectionUsedInAnyReportPointDefinition(reportPointDefinitionsModel))
			{
				features.Add(new InjectionFeature(InjectionFeatureValue.Dual));
			}

			return features;
		}

		private static IEnumerable<Feature> GetUsedDualFeatureForReportPointsInRun(ReportPointDefinitionsModel reportPointDefinitionsModel, IEvaluationModelDataProvider dataProvider)
		{
			var features = new List<Feature>();

			// Skips the injection type query when no used definition needs dual injection.
			if (!IsDualInjectionUsedInAnyReportPointDefinition(reportPointDefinitionsModel))
			{
				return features;
			}

			InjectionDataModelType[] injectionDataModelTypes = dataProvider.CreateAvailableInjectionTypesAndSubInjections().Select(i => i.InjectionTypeAndSubInjection.InjectionType).ToArray();

			if (injectionDataModelTypes.Any(injType => injType == InjectionDataModelType.Dual))
			{
				features.Add(new InjectionFeature(InjectionFeatureValue.Dual));
			}

			return features;
		}

		private static bool IsDualInjectionUsedInAnyReportPointDefinition(ReportPointDefinitionsModel reportPointDefinitionsModel)
		{
			// A definition counts only if it is both of the dual injection type and marked as
			// used.
			return reportPointDefinitionsModel.ReportPointDefinitions.Any(rpd => rpd.InjectionType == InjectionDataModelType.Dual && rpd.IsUsed);
		}

		/// <summary>
		/// Moves the model and its entity in step so the two child lists keep the same order.
		/// toIndex refers to the list after removal: with children A, B, C, moving from 0 to 2
		/// removes A to give B, C and then inserts at 2, giving B, C, A. ElementAt throws for an
		/// out-of-range fromIndex.
		/// </summary>
		public void MoveEvaluationItemModel(int fromIndex, int toIndex)
		{
			ItemModelBase itemModel = Children.ElementAt(fromIndex);
			ItemEntityBase entity = EntityBase.Children.ElementAt(fromIndex);

			Children.Remove(itemModel);
			EntityBase.Children.Remove(entity);

			Children.Insert(toIndex, itemModel);
			EntityBase.Children.Insert(toIndex, entity);
		}

		public bool IsVariableEditorRequiredWhenApplyingMethod()
		{
			// ToDictionary throws on a duplicate run id, and the lookup below throws if an
			// included curve's run id is missing from the run metadata.
			var isLegacyFamilyTypeMap = _dataProvider.EvaluationPropertiesDataProvider.RunMetadataModels.ToDictionary(r => r.RunId, r => r.InstrumentType.IsLegacy1NeedleFamilyType());
			// True only when a curve comes from a legacy one-needle family run and has an
			// injection of a solvent correction type.
			return _dataProvider.CurveProvider.IncludedCurves.Any(c => isLegacyFamilyTypeMap[c.CurveOrigin.RunId] && c.InjectionModels.Any(i => i.InjectionType == InjectionDataModelType.SolventCorrectionClassic || i.InjectionType == InjectionDataModelType.SolventCorrectionStepwise));
		}

		public bool ApplyEvaluationMethodStep1VariableEditor()
		{
			return false;
		}

		/// <summary>
		/// Solvent correction is performed, marking curves outside the correction range, and the step returns
		/// false.
		/// </summary>
		public bool ApplyEvaluationMethodStep2SolventCorrection()
		{
			SolventCorrectionModel.PerformSolventCorrection(SolventCorrectionMarkerMode.MarkCurvesOutsideCorrectionRange);
			return false;
		}

		/// <summary>
		/// Item models here build no template sequence of their own (their view models do), so each
		/// item runs the empty sequence.
		/// </summary>
		public async Task ApplyEvaluationMethodStep3EvaluationItems()
		{
			foreach (EvaluationItemModel evaluationItemModel in EvaluationItemModels)
			{
				await EmptyEvaluationTemplateSequence.Instance.Run();
			}
		}

		public void ApplyEvaluationMethodStep3EvaluationItemsSetSelectedItem()
		{
		}

		public void ApplyEvaluationMethodStep3EvaluationItemsUpdateExportModel()
		{
		}

		public void ApplyEvaluationMethodStep3EvaluationItemsRaiseEvaluationMethodApplied()
		{
		}

		IGxPFeature IEvaluationTemplateEvaluationModel.GxPFeature => GxPFeature;

		#region IDisposable implementation

		/// <summary>
		/// Standard dispose pattern: the real work is in the virtual overload, and finalization is
		/// suppressed.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			// Guards against repeated calls; the flag is set before the null check, so a second
			// call returns early either way.
			if (!disposing || _isDisposed)
			{
				return;
			}

			_isDisposed = true;

			if (MarkerManager == null)
			{
				return;
			}

			MarkerManager.GlobalUpdatesConfirmationRequest -= MarkerManager_GlobalUpdatesConfirmationRequest;
			MarkerManager.EditMarkerDefinitionsRequest -= MarkerManager_EditMarkerDefinitionsRequest;
			MarkerManager.AssignmentsDenied -= MarkerManager_AssignmentsDenied;
			// The marker manager passed to the constructor is disposed here and the reference
			// cleared, so this model owns its lifetime.
			MarkerManager.Dispose();
			MarkerManager = null;
		}

		private bool _isDisposed;

		#endregion		
	}
}
