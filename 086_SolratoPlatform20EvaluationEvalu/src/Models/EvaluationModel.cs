/*
 * Wraps an evaluation entity as a tree of evaluation item models and coordinates work that spans
 * those items. The constructor stores its collaborators, subscribes to three marker manager events
 * and builds one child model per entity child through the item factory. Adding, cloning, removing
 * and moving items keeps the model children, the entity children, the marker and curve filter
 * managers and both logs in step. Template application is a three-call sequence that shares the
 * stored template and message logger between calls. Marker manager events are translated into
 * name-based event arguments and re-raised to this class's subscribers.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using Solrato.Platform20.Common.FeatureManagement;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationTemplate;
using Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels.VariableEdit;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods;
using Solrato.Platform20.Evaluation.EvaluationManagement.Export;
using Solrato.Platform20.Evaluation.EvaluationManagement.Export.DataModels.ReportPointTable;
using Solrato.Platform20.Evaluation.EvaluationManagement.Features;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item.DataProviders;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Manager;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.MarkerAssignment;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointDefinition;
using Solrato.Platform20.Evaluation.ReportDataExport.ExportService;
using Solrato.Platform20.Evaluation.ReportPointDefinitionsEditor.Models;
using Solrato.Platform20.Evaluation.SolventCorrectionEditor.Models;
using Solrato.Platform20.Evaluation.VariableEditor.Models;
using Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models;
using Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.EvaluationItemFactory;
using Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.EvaluationMethodCreation;
using Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.EvaluationMethodDialog;
using Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.Template;
using static Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.EnumConverter;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.Models
{
    public class EvaluationModel : ItemModelBase, IEvaluationItemModelFactoryCallback, IDisposable, IFeatureOwner, IPendingResultStatusProvider
    {
        private readonly ILogger _logger;
        private readonly VariableEditorModelFactory _variableEditorFactory;
        private readonly IEnumerable<ReportToolDataModel> _reportToolDataModels;
        private readonly EvaluationMethodCreator _evaluationMethodCreator;
        /// <summary>
        /// Created by ApplyGlobalItemsEvaluationTemplate and cleared by
        /// AddEvaluationTemplateMessages; it is null outside a template application.
        /// </summary>
        private EvaluationTemplateLogger _evaluationTemplateLogger;
        private readonly IEvaluationModelDataProvider _dataProvider;
        private readonly EvaluationItemModelFactory _evaluationItemModelFactory;
        /// <summary>
        /// Holds the template between ApplyGlobalItemsEvaluationTemplate and
        /// ApplyEvaluationItemsEvaluationTemplate; while it is null, the second call does nothing.
        /// </summary>
        private EvaluationTemplateModel _onlyForApplyEvaluationTemplateModel;
        private readonly IMachineLearningForEvaluationItemDataManager _machineLearningForEvaluationItemDataManager;

        /// <summary>
        /// Raised after a new or cloned item has been added to the children and logged.
        /// </summary>
        internal event EventHandler<EvaluationItemEventArgs> NewEvaluationItemAdded;

        public event EventHandler<GlobalMarkerUpdatesConfirmationRequestEventArgs>
            GlobalMarkerUpdatesConfirmationRequest;

        public event EventHandler EditMarkerDefinitionsRequest;
        public event EventHandler<MarkerAssignmentsDeniedEventArgs> MarkerAssignmentsDenied;

        /// <summary>
        /// Every dependency is stored before AddEvaluationItems runs at the end, because that call
        /// needs the item factory to build the child models.
        /// </summary>
        public EvaluationModel(EvaluationEntity entity, IEvaluationModelDataProvider dataProvider,
            IMachineLearningForPredictionModelsEditorDataManager machineLearningForPredictionModelsEditorDataManager,
            IMachineLearningForEvaluationItemDataManager machineLearningForEvaluationItemDataManager,
            CurveFilterManager curveFilterManager, MarkerTemplatesModel markerTemplatesModel,
            MarkerManager markerManager, SolventCorrectionModel solventCorrectionModel,
            EvaluationItemModelFactory evaluationItemModelFactory, NewEvaluationItemModel newEvaluationItemModel,
            IEvaluationUnsavedChangesChecker evaluationUnsavedChangesChecker,
            ReportPointDefinitionsEditorModel reportPointDefinitionsEditorModel,
            VariableEditorModelFactory variableEditorModelFactory,
            EvaluationMethodCreator evaluationMethodCreator, EvaluationExportModel evaluationExportModel,
            IEnumerable<ReportToolDataModel> reportToolDataModels, ChipEditsProvider chipEditsProvider,
            VariableEditsProvider variableEditsProvider,
            bool isGxPMode, IGxPFeature gxpFeature, IAuditTrailLogger auditTrailLogger,
            IAuditTrailProvider auditTrailProvider)
        {
            _logger = LogManager.Instance.GetLogger(GetType());
            Entity = entity;
            CurveFilterManager = curveFilterManager;
            MarkerTemplatesModel = markerTemplatesModel;
            MarkerManager = markerManager;
            // These three subscriptions turn marker manager events into this class's own events;
            // Dispose disposes the marker manager but does not unsubscribe them.
            MarkerManager.GlobalUpdatesConfirmationRequest += MarkerManager_GlobalUpdatesConfirmationRequest;
            MarkerManager.EditMarkerDefinitionsRequest += MarkerManager_EditMarkerDefinitionsRequest;
            MarkerManager.AssignmentsDenied += MarkerManager_AssignmentsDenied;
            SolventCorrectionModel = solventCorrectionModel;
            _dataProvider = dataProvider;
            _evaluationItemModelFactory = evaluationItemModelFactory;
            NewEvaluationItemModel = newEvaluationItemModel;
            MachineLearningForPredictionModelsEditorDataManager =
                machineLearningForPredictionModelsEditorDataManager;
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

            AddEvaluationItems();
        }

        /// <summary>
        /// A typed view of EntityBase; the getter's cast throws if EntityBase holds another entity
        /// type.
        /// </summary>
        public EvaluationEntity Entity
        {
            get { return (EvaluationEntity) EntityBase; }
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

        public MarkerTemplatesModel MarkerTemplatesModel { get; }

        internal MarkerManager MarkerManager { get; private set; }
        internal CurveFilterManager CurveFilterManager { get; set; }
        public IEvaluationItemModelFactory EvaluationItemModelFactory => _evaluationItemModelFactory;

        public IEnumerable<EvaluationItemModel> EvaluationItemModels => Children.Cast<EvaluationItemModel>();

        public IEvaluationUnsavedChangesChecker EvaluationUnsavedChangesChecker { get; }

        public bool IsGxPMode { get; }
        public IAuditTrailLogger AuditTrailLogger { get; }
        public IAuditTrailProvider AuditTrailProvider { get; }

        public ChipEditsProvider ChipEditsProvider { get; }
        public VariableEditsProvider VariableEditsProvider { get; }
        public IEvaluationTemplateLogger EvaluationTemplateLogger => _evaluationTemplateLogger;
        internal SolventCorrectionModel SolventCorrectionModel { get; set; }

        internal ReportPointDefinitionsEditorModel ReportPointDefinitionsEditorModel { get; }

        internal NewEvaluationItemModel NewEvaluationItemModel { get; }

        internal EvaluationExportModel ExportModel { get; }


        internal IMachineLearningForPredictionModelsEditorDataManager MachineLearningForPredictionModelsEditorDataManager
        {
            get;
        }

        /// <summary>
        /// Projects the names lazily, so each enumeration reads the current run metadata models.
        /// </summary>
        public IEnumerable<string> RunNames()
        {
            return EvaluationPropertiesDataProvider.RunMetadataModels.Select(r => r.Name);
        }

        /// <summary>
        /// Each read builds a new read-only list, mapping each stored DAL message type to the model
        /// enum by name.
        /// </summary>
        public IReadOnlyCollection<EvaluationTemplateMessageModel> EvaluationTemplateMessages => Entity
            .EvaluationTemplateMessages
            .Select(e => new EvaluationTemplateMessageModel(e.MessageType.MapByName<EvaluationTemplateMessageType>(), e.ItemName, e.Arguments))
            .ToList()
            .AsReadOnly();

        /// <summary>
        /// Single throws when no report tool data model, or more than one, has the requested report
        /// type.
        /// </summary>
        public ReportToolDataModel GetReportToolDataModel(ReportToolReportType reportType)
        {
            return _reportToolDataModels.Single(r => r.ReportType == reportType);
        }
        
        public ReportPointTableFactory CreateExportReportPointTableFactory()
        {
            // The factory receives the curves that the curve provider includes at the time of this
            // call.
            return new ReportPointTableFactory(_dataProvider.CurveProvider.IncludedCurves);
        }

        public void UpdateSolventCorrection()
        {
            SolventCorrectionModel.UpdateAfterChannelsChanged();
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods",
            Justification = "Argument guaranteed not null in XML bound logic.")]
        internal VariablesModel CreateVariablesModel(IVariablesModelCallback callback, IGxPFeature gxPFeature)
        {
            // Combines the edits from the variable edits provider with the entity's variable edit
            // entity.
            return _variableEditorFactory.Create(VariableEditsProvider.VariableEdits, Entity.VariableEditEntity,
                callback, gxPFeature);
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods",
            Justification = "Argument guaranteed not null in XML bound logic.")]
        internal EvaluationMethodDialogModel CreateEvaluationMethodModel()
        {
            return new EvaluationMethodDialogModel(_evaluationMethodCreator);
        }

        /// <summary>
        /// First step of template application: it starts a new message logger, stores the template
        /// for the later item step and applies the global items.
        /// </summary>
        public void ApplyGlobalItemsEvaluationTemplate(EvaluationTemplateModel evaluationTemplateModel)
        {
            _evaluationTemplateLogger = new EvaluationTemplateLogger();
            _onlyForApplyEvaluationTemplateModel = evaluationTemplateModel;
            EvaluationTemplateApplier.ApplyGlobalItems(_onlyForApplyEvaluationTemplateModel, this, _evaluationTemplateLogger);
        }

        /// <summary>
        /// Second step; it returns without doing anything unless ApplyGlobalItemsEvaluationTemplate
        /// has stored a template since the last AddEvaluationTemplateMessages.
        /// </summary>
        public void ApplyEvaluationItemsEvaluationTemplate()
        {
            if (_onlyForApplyEvaluationTemplateModel == null)
            {
                return;
            }
            EvaluationTemplateApplier.ApplyEvaluationItemsAndExport(_onlyForApplyEvaluationTemplateModel, this, _machineLearningForEvaluationItemDataManager, _evaluationTemplateLogger);
        }

        /// <summary>
        /// Final step: it copies the collected messages into the entity and clears the stored
        /// template and logger, so the next application has to start again with the global step.
        /// </summary>
        public void AddEvaluationTemplateMessages()
        {
            if (_evaluationTemplateLogger == null)
            {
                return;
            }
            foreach (var message in _evaluationTemplateLogger.Messages)
            {
                AddEvaluationTemplateMessage(message);
            }
            _onlyForApplyEvaluationTemplateModel = null;
            _evaluationTemplateLogger = null;
        }

        /// <summary>
        /// The message type is converted to the DAL enum by name; a null argument list stays null
        /// instead of becoming an empty array.
        /// </summary>
        private void AddEvaluationTemplateMessage(EvaluationTemplateMessageModel message)
        {
            var messageEntities = Entity.EvaluationTemplateMessages;
            messageEntities.Add(new EvaluationTemplateMessageEntity
            {
                MessageType = message.MessageType.MapByName<EvaluationTemplateMessageTypeDal>(),
                ItemName = message.ItemName,
                Arguments = message.Arguments?.ToArray()
            });
        }

        /// <summary>
        /// Builds one item model per entity child in entity order, which keeps model indices
        /// aligned with entity indices for MoveEvaluationItemModel.
        /// </summary>
        private void AddEvaluationItems()
        {
            foreach (var child in Entity.Children)
            {
                AddEvaluationItem(_evaluationItemModelFactory.CreateEvaluationItemModel(child));
            }
        }

        /// <summary>
        /// Adds to Children only, with no logging or event, because the entity already contains
        /// these children.
        /// </summary>
        private void AddEvaluationItem(EvaluationItemModel evaluationItem)
        {
            Children.Add(evaluationItem);
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods",
            Justification = "Argument guaranteed not null in XML bound logic.")]
        public void AddNewEvaluationItem(EvaluationItemModel model, string defaultName)
        {
            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }
            if (defaultName == null)
            {
                throw new ArgumentNullException(nameof(defaultName));
            }

            model.Name = CreateName(defaultName);

            AddChildCreate(model);
            LogAddRemoveEvalItem(model, false, false);

            RaiseNewEvaluationItemAdded(new EvaluationItemEventArgs(model));
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods",
            Justification = "Argument guaranteed not null in XML bound logic.")]
        public void AddClonedEvaluationItem(ItemEntityBase entity)
        {
            if (entity == null)
            {
                throw new ArgumentNullException(nameof(entity));
            }
            entity.Id = Guid.NewGuid();
            entity.Name = CreateName(entity.Name + " clone");
            entity.IsGxPPublishedProcedure = false;
            var clonedModel = _evaluationItemModelFactory.CreateEvaluationItemModel(entity);

            AddChildCreate(clonedModel);
            LogAddRemoveEvalItem(clonedModel, true, false);

            RaiseNewEvaluationItemAdded(new EvaluationItemEventArgs(clonedModel));
        }

        /// <summary>
        /// Walks Children from the end so that RemoveChildAt does not shift the indices still to be
        /// visited. Every occurrence is removed, and each one also removes its marker model and is
        /// logged. The curve filter entry for the item's Id is removed whenever the argument is
        /// non-null, even when the item was not among the children.
        /// </summary>
        internal void RemoveItem(EvaluationItemModel evaluationItemModel)
        {
            for (int i = Children.Count - 1; i >= 0; i--)
            {
                if (Children[i] == evaluationItemModel)
                {
                    RemoveChildAt(i);
                    MarkerManager.RemoveMarkerModel(evaluationItemModel.MarkerModel);
                    LogAddRemoveEvalItem(evaluationItemModel, false, true);
                }
            }
            if (evaluationItemModel != null)
            {
                CurveFilterManager.Remove(evaluationItemModel.Id);
            }
        }

        /// <summary>
        /// The logger receives the detailed message and the audit trail receives the short one.
        /// </summary>
        private void LogAddRemoveEvalItem(EvaluationItemModel evaluationItemModel, bool isAddClone, bool isRemove)
        {
            _logger.Info(LogMessageAddRemoveEvalItem(evaluationItemModel, isAddClone, isRemove, true));
            AuditTrailLogger.AddLogEntry(
                LogMessageAddRemoveEvalItem(evaluationItemModel, isAddClone, isRemove, false));
        }

        /// <summary>
        /// For example, removing an item named "Peak 2" gives "Removed item 'Peak 2'", while
        /// cloning gives "Added cloned item 'X clone 1'". The detailed form appends ". Items#: "
        /// with the child count at the moment of logging, followed by the model's runtime type.
        /// </summary>
        private string LogMessageAddRemoveEvalItem(EvaluationItemModel model, bool isAddClone, bool isRemove,
            bool isDetailed)
        {
            var actionType = isRemove ? "Removed" : "Added";
            var cloned = isAddClone ? " cloned" : string.Empty;
            var msg = string.Format(CultureInfo.CurrentCulture, "{0}{1} item '{2}'", actionType, cloned, model.Name);
            if (isDetailed)
            {
                msg += string.Format(CultureInfo.CurrentCulture, ". Items#: {0} Type: {1}", Children.Count,
                    model.GetType());
            }
            return msg;
        }

        public bool HasPendingResultUpdates
        {
            // True when at least one item has pending result updates, and false when there are no
            // items.
            get { return EvaluationItemModels.Any(item => item.HasPendingResultUpdates); }
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods",
            Justification = "Argument guaranteed not null in WPF data binding.")]
        private string CreateName(string displayName)
        {
            string name;
            int index = 0;
            do
            {
                index++;
                name = string.Format(NumberFormatInfo.CurrentInfo, "{0} {1}", displayName, index);
            } while (EvaluationItemModels.Any(
                model =>
                    string.Compare(model.Name, name, true, CultureInfo.CurrentCulture) == 0));

            return name;
        }

        private void RaiseNewEvaluationItemAdded(EvaluationItemEventArgs e)
        {
            NewEvaluationItemAdded?.Invoke(this, e);
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods",
            Justification = "Argument guaranteed not null in XML bound logic.")]
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors",
            Justification = "Nothing to overwrite where to call this method, yet")]
        private void MarkerManager_GlobalUpdatesConfirmationRequest(object sender,
            GlobalUpdatesConfirmationRequestEventArgs e)
        {
            // Passes on the names of the owners with pending global updates together with the
            // original arguments, so subscribers work with names rather than marker model owners.
            var message = new GlobalMarkerUpdatesConfirmationRequestEventArgs(
                e.PendingGlobalUpdatesOwners.Select(m => m.Name).ToList(), e);
            RaiseGlobalMarkerUpdatesConfirmationRequest(message);
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods",
            Justification = "Argument guaranteed not null in XML bound logic.")]
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors",
            Justification = "Nothing to overwrite where to call this method, yet")]
        private void MarkerManager_EditMarkerDefinitionsRequest(object sender, EventArgs e)
        {
            RaiseEditMarkerDefinitionsRequest();
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "uint")]
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        private void MarkerManager_AssignmentsDenied(object sender, AssignmentsDeniedEventArgs e)
        {
            // Groups denied assignments by owner name and describes each denied curve with the
            // semicolon curve info of its origin. An owner that shares a name with an earlier
            // owner replaces that entry, because the indexer assigns rather than adds.
            Dictionary<string, DeniedAssignmentsCollection> deniedAssignments = new Dictionary<string, DeniedAssignmentsCollection>();
            foreach (KeyValuePair<IMarkerModelOwner, MarkerAssignmentCollection> kv in e.DeniedAssignments)
            {
                ReadOnlyCollection<string> roStringCollection =
                    kv.Value.Select(ma => CurveIdentifierStringProvider.SemicolonCurveInfo(FindCurve(ma.CurveKey).CurveOrigin))
                        .ToList()
                        .AsReadOnly();
                deniedAssignments[kv.Key.Name] =
                    new DeniedAssignmentsCollection(roStringCollection);
            }
            RaiseMarkerAssignementsDenied(new MarkerAssignmentsDeniedEventArgs(deniedAssignments));
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        private ICurveDataModel FindCurve(IKey curveKey)
        {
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

        /// <summary>
        /// Gathers the features of every item and then adds the run-dependent dual injection check.
        /// The list is not deduplicated, so a feature reported by several items appears several
        /// times.
        /// </summary>
        public IEnumerable<Feature> GetUsedFeatures()
        {
            List<Feature> usedFeatures = new List<Feature>();
            foreach (var item in EvaluationItemModels)
            {
                usedFeatures.AddRange(item.GetUsedFeatures());
            }

            usedFeatures.AddRange(GetUsedDualFeatureForReportPointsInRun(GetReportPointDefinitionsModel(),
                _dataProvider));

            return usedFeatures;
        }

        /// <summary>
        /// Reads the definitions through the editor model's edit-state-dependent property instead
        /// of through the entity.
        /// </summary>
        private ReportPointDefinitionsModel GetReportPointDefinitionsModel()
        {
            return ReportPointDefinitionsEditorModel.ReportPointDefinitionsModelDependentOnEditState;
        }

        /// <summary>
        /// Checks only the definitions: it reports Dual injection when a used definition has the
        /// Dual injection type, whatever the run data offers.
        /// </summary>
        public static IEnumerable<Feature> GetUsedDualFeatureForReportPointDefinitions(
            ReportPointDefinitionsModel reportPointDefinitionsModel)
        {
            var usedFeatures = new List<Feature>();
            if (IsDualInjectionUsedInAnyReportPointDefinition(reportPointDefinitionsModel))
            {
                usedFeatures.Add(new InjectionFeature(InjectionFeatureValue.Dual));
            }
            return usedFeatures;
        }

        /// <summary>
        /// Stricter than the public check: a used Dual definition is not enough on its own, and the
        /// data provider must also offer a Dual injection type. If either condition fails, the
        /// result is empty.
        /// </summary>
        private static IEnumerable<Feature> GetUsedDualFeatureForReportPointsInRun(
            ReportPointDefinitionsModel reportPointDefinitionsModel, IEvaluationModelDataProvider dataProvider)
        {
            var usedFeatures = new List<Feature>();

            if (IsDualInjectionUsedInAnyReportPointDefinition(reportPointDefinitionsModel))
            {
                if (dataProvider.CreateAvailableInjectionTypesAndSubInjections()
                    .Select(i => i.InjectionTypeAndSubInjection.InjectionType)
                    .Any(injType => injType == InjectionDataModelType.Dual))
                {
                    usedFeatures.Add(new InjectionFeature(InjectionFeatureValue.Dual));
                }
            }

            return usedFeatures;
        }

        private static bool IsDualInjectionUsedInAnyReportPointDefinition(
            ReportPointDefinitionsModel reportPointDefinitionsModel)
        {
            // A definition counts only when it is both Dual and marked used; a Dual definition
            // that is not used is ignored.
            return reportPointDefinitionsModel.ReportPointDefinitions
                .Any(rpd => rpd.InjectionType == InjectionDataModelType.Dual && rpd.IsUsed);
        }

        /// <summary>
        /// Moves the item at the same index in both the model children and the entity children, so
        /// the two collections must be index-aligned. The toIndex applies after the removal. For
        /// example, with [A,B,C], moving 0 to 2 gives [B,C] and then [B,C,A]. ElementAt throws for
        /// an out-of-range fromIndex.
        /// </summary>
        public void MoveEvaluationItemModel(int fromIndex, int toIndex)
        {
            // The entity child is taken at the same index as the model before either is removed,
            // so both lookups see the original order.
            var itemModel = Children.ElementAt(fromIndex);
            var itemEntity = EntityBase.Children.ElementAt(fromIndex);

            Children.Remove(itemModel);
            EntityBase.Children.Remove(itemEntity);

            Children.Insert(toIndex, itemModel);
            EntityBase.Children.Insert(toIndex, itemEntity);
        }

        #region Dispose

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the managed path does work: the marker manager is disposed and set to null. A
        /// second Dispose finds it null and skips it.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposing)
            {
                return;
            }

            if (MarkerManager != null)
            {
                MarkerManager.Dispose();
                MarkerManager = null;
            }
        }

        #endregion
    }
}
