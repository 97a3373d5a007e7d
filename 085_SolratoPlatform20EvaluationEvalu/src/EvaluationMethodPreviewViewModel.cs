/*
 * Builds a preview of an evaluation template as an ordered list of tab view models, and turns the
 * user's include and first-step choices into creator settings. The main constructor wraps each
 * template evaluation item in an item view model, marks one of them as first, assembles
 * MethodItems in a fixed order and selects the first tab. Each child view model gets this instance
 * as its callback and reports selection through ItemSelected. That sets SelectedItem and raises a
 * flag, which the view reads with GetIsTabClicked and clears with ResetIsTabClicked.
 * CreateSettings reads the state left by the user's edits, so it needs the main constructor to
 * have run on a non-empty model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.VariableEdit;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.ViewModel;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointDefinition;
using Solrato.Platform20.Evaluation.EvaluationMethodBusiness.Models.EvaluationMethodCreation;
using Solrato.Platform20.Evaluation.EvaluationMethodBusiness.Models.EvaluationMethodDialog;
using Solrato.Platform20.Evaluation.EvaluationMethodBusiness.Models.Template;
using Solrato.Platform20.Evaluation.RunPropertiesEditor.Models.Template;
using Solrato.Platform20.Evaluation.RunPropertiesEditor.ViewModels.Template;
using Solrato.Platform20.Evaluation.SolventCorrectionEditor.ViewModels.Template;
using Solrato.Platform20.Evaluation.SpreadsheetExportPresentation.ViewModels.Template;
using Solrato.Platform20.Evaluation.VariableEditor.Models.Template;
using Solrato.Platform20.Evaluation.VariableEditor.ViewModels.Template;

namespace Solrato.Platform20.Evaluation.EvaluationMethodPresentation.ViewModels.EvaluationMethodDialog
{
    public class EvaluationMethodPreviewViewModel : PropertyChangedNotifier, IEvaluationMethodItemViewModelCallback
    {
        private readonly IReportPointDefinitionsPreviewViewModelFactory _reportPointDefinitionsPreviewViewModelFactory;
        private readonly PreviewDataGridRowsFactory _previewDataGridRowsFactory;
        /// <summary>
        /// Set to true whenever SelectedItem changes to a different instance, and stays true until
        /// ResetIsTabClicked clears it.
        /// </summary>
        private bool _isNewTabClicked;
        private EvaluationMethodItemViewModel _selectedItem;

        private EvaluationTemplateModel EvaluationTemplateModel { get; }
        private IReadOnlyCollection<ReportPointDefinitionModel> ReportPointDefinitions { get; }
        /// <summary>
        /// One view model per template evaluation item, in template order; the same instances are
        /// appended to MethodItems, so edits made in the tabs show up here.
        /// </summary>
        private IReadOnlyCollection<EvaluationMethodItemViewModel> EvaluationItems { get; }
        /// <summary>
        /// The ordered tabs built by CreateMethodItems.
        /// </summary>
        public IEnumerable<EvaluationMethodItemViewModel> MethodItems { get; set; }

        public EvaluationMethodItemViewModel SelectedItem
        {
            get
            {
                BusyMouseCursor.Show();
                return _selectedItem;
            }
            set
            {
                // Assigning the current instance again raises no notification and leaves the tab
                // flag unchanged.
                if (_selectedItem == value)
                {
                    return;
                }

                _selectedItem = value;
                RaisePropertyChanged(() => SelectedItem);
                _isNewTabClicked = true;
            }
        }

        private EvaluationPropertiesPreviewViewModel EvaluationProperties { get; set; }

        private VariableEditorPreviewViewModel VariableEditor { get; set; }

        private bool IsReadOnly { get; }

        /// <summary>
        /// Leaves all collections null; the field is already null, so this assignment returns early
        /// and the tab flag stays false.
        /// </summary>
        public EvaluationMethodPreviewViewModel()
        {
            SelectedItem = null;
        }

        public bool GetIsTabClicked() 
        { 
            return _isNewTabClicked; 
        }
        public void ResetIsTabClicked()
        {
            _isNewTabClicked = false;
        }

        public EvaluationMethodPreviewViewModel(EvaluationMethodPreviewModel evaluationMethodPreviewModel,
            bool isReadOnly) :
            this(evaluationMethodPreviewModel,
                isReadOnly,
                new ReportPointDefinitionsPreviewViewModelFactory(),
                new PreviewDataGridRowsFactory())
        {
        }

        /// <summary>
        /// The factories are passed in here, while the two-argument constructor supplies default
        /// instances.
        /// </summary>
        public EvaluationMethodPreviewViewModel(EvaluationMethodPreviewModel evaluationMethodPreviewModel,
            bool isReadOnly,
            IReportPointDefinitionsPreviewViewModelFactory reportPointDefinitionsPreviewViewModelFactory,
            PreviewDataGridRowsFactory previewDataGridRowsFactory)
        {
            if (evaluationMethodPreviewModel == null)
            {
                throw new ArgumentNullException("evaluationMethodPreviewModel");
            }

            _reportPointDefinitionsPreviewViewModelFactory = reportPointDefinitionsPreviewViewModelFactory;
            _previewDataGridRowsFactory = previewDataGridRowsFactory;

            // An empty model returns here, leaving EvaluationItems, MethodItems,
            // EvaluationProperties and VariableEditor null, so later calls that read them rely on
            // a non-empty model.
            if (evaluationMethodPreviewModel.IsEmpty())
            {
                return;
            }

            EvaluationTemplateModel = evaluationMethodPreviewModel.EvaluationTemplateModel;

            ReportPointDefinitions = evaluationMethodPreviewModel.ReportPointDefinitions.ToList();

            IsReadOnly = isReadOnly;

            EvaluationItems = EvaluationTemplateModel.EvaluationItems
                .Select(e => CreateItemViewModel(e, GetDistinctGroupSettings(e)))
                .ToList();

            // Ensure the first active step is shown.
            if (EvaluationItems.Any())
            {
                // When editable, the first item is index 0. When read-only, the index is the count
                // of leading inactive template items. For example, [inactive, inactive, active]
                // gives 2, so the third item becomes first.
                var indexFirstActive = !IsReadOnly
                    ? 0
                    : EvaluationTemplateModel.EvaluationItems
                        .TakeWhile(e => !e.IsActive)
                        .Count();
                // If every item is inactive, the index equals the count and no item is marked
                // first.
                if (indexFirstActive < EvaluationItems.Count)
                {
                    EvaluationItems.ElementAt(indexFirstActive).IsFirst = true;
                }
            }

            // True when the variable editor model holds any chip spot edits.
            var chipSpotAvailable = evaluationMethodPreviewModel.EvaluationTemplateModel.VariableEditorModel.ChipSpotEdits.Any();

            MethodItems = CreateMethodItems(isReadOnly, chipSpotAvailable);

            // This is the run properties tab, because CreateMethodItems adds it before every other
            // tab.
            var item = MethodItems.FirstOrDefault();
            if (item != null)
            {
                item.IsSelected = true;
            }
        }

        public EvaluationMethodCreatorSettings CreateSettings()
        {
            // Create the settings from for the items: Included (including first) and multi group.
            var includedItems = EvaluationItems
                .Where(e => e.IsIncluded)
                .ToList();

            // Only an included item can supply the first id; if none qualifies, Guid.Empty is used
            // below.
            var firstItem = includedItems.FirstOrDefault(e => e.IsFirst);
            var itemIds = includedItems.Select(e => e.ItemId).ToList();
            var includedGroupIds = includedItems.Select(e => e.IncludedGroupId).ToList();

            bool isCustomRunPropertiesOptionEnabled = EvaluationProperties.IsCustomOptionEnabled;
            bool isCustomVariableEditorOptionEnabled = VariableEditor.IsCustomOptionEnabled;
            var usedSensorgramTypes = includedItems.Select(e => e.IsCustomOptionEnabled).ToList();

            var firstItemId = firstItem?.ItemId ?? Guid.Empty;
            // SingleOrDefault throws if more than one group is included and yields null if none
            // is. CreateChipSpotPreviewViewModels starts with only the first group included.
            var sensorgramType = EvaluationProperties?.Groups.SingleOrDefault(g => g.IsIncluded)?.GroupId;

            return new EvaluationMethodCreatorSettings(itemIds,
                includedGroupIds,
                isCustomRunPropertiesOptionEnabled,
                isCustomVariableEditorOptionEnabled,
                usedSensorgramTypes,
                firstItemId,
                sensorgramType);
        }

        private EvaluationMethodItemViewModel CreateItemViewModel(EvaluationItemBaseTemplateModel itemTemplateModel,
            IEnumerable<Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces.IGroupTemplateModel> distinctGroups)
        {
            // EnsureFirstIsIncluded is handed to each item view model, so changes to an item can
            // move the first mark.
            return EvaluationMethodViewModelCreator.CreateItemViewModel(
                itemTemplateModel, distinctGroups, EnsureFirstIsIncluded, IsReadOnly, _previewDataGridRowsFactory,this);
        }

        private static IEnumerable<Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces.IGroupTemplateModel> GetDistinctGroupSettings(
            EvaluationItemBaseTemplateModel itemTemplateModel)
        {
            // Materialized so that each item view model gets a list that is enumerated once.
            return EvaluationMethodCreatorMapper.GetDistinctGroupSettings(itemTemplateModel).ToList();
        }

        /// <summary>
        /// Tab order is run properties, report points, solvent correction, marker, variable editor,
        /// the evaluation items, spreadsheet export, presentation export and PDF export. It also
        /// sets EvaluationProperties and VariableEditor, which CreateSettings reads.
        /// </summary>
        private IEnumerable<EvaluationMethodItemViewModel> CreateMethodItems(bool isReadOnly, bool useSensorgramTypeSettings)
        {
            var viewModels = new List<EvaluationMethodItemViewModel>();
            EvaluationProperties =
                new EvaluationPropertiesPreviewViewModel(CreateChipSpotPreviewViewModels(),
                    this);

            viewModels.Add(EvaluationProperties);

            viewModels.AddRange(
                new EvaluationMethodItemViewModel[]
                {
                    _reportPointDefinitionsPreviewViewModelFactory.CreateReportPointDefinitionsPreviewViewModel(ReportPointDefinitions, this),
                    new SolventCorrectionPreviewViewModel(EvaluationTemplateModel.SolventCorrectionModel, _previewDataGridRowsFactory,this),
                    new MarkerPreviewViewModel(EvaluationTemplateModel.MarkerModel, _previewDataGridRowsFactory,this)
                });

            var variableEditorColumnsPreviewViewModels = CreateVariableEditorColumnsPreviewViewModels(EvaluationTemplateModel.VariableEditorModel);
            VariableEditor = new VariableEditorPreviewViewModel(
                EvaluationTemplateModel.VariableEditorModel,
                _previewDataGridRowsFactory,this);

            viewModels.Add(VariableEditor);

            viewModels.AddRange(EvaluationItems);

            // Maps item ids to names for the export tab; ToDictionary throws if two template items
            // share an Id.
            var itemIdNameDictionary =
                EvaluationTemplateModel.EvaluationItems.ToDictionary(e => e.Id, e => e.Name);

            viewModels.Add(new EvaluationExportPreviewViewModel(
                EvaluationTemplateModel.ExportModel,
                itemIdNameDictionary,
                _previewDataGridRowsFactory,this));
            // The two report tool tabs share one view model type and are told apart by
            // MethodItemType.
            viewModels.Add(new ReportToolPreviewViewModel(EvaluationTemplateModel.PowerPointExportModel.MethodPreview, MethodItemType.ExportToPresentation, _previewDataGridRowsFactory, this));
            viewModels.Add(new ReportToolPreviewViewModel(EvaluationTemplateModel.PortableDocumentFormatExportModel.MethodPreview, MethodItemType.ExportToPdf, _previewDataGridRowsFactory, this));

            return viewModels;
        }

        private List<ChipSpotGroupPreviewViewModel> CreateChipSpotPreviewViewModels()
        {
            // Groups chip spot edits by GroupId in first-seen order. For example, edits with
            // groups [2, 1, 2] give group 2 with two edits, then group 1 with one.
            var runGroups = EvaluationTemplateModel.VariableEditorModel.ChipSpotEdits
                .GroupBy(c => c.GroupId)
                .ToList();

            var chipSpotGroupPreviewViewModels = runGroups
                .Select((g, i) => new ChipSpotGroupPreviewViewModel(
                    CreateChipSpotGroupTemplateModel(g.ToList()))).ToList();

            if (chipSpotGroupPreviewViewModels.Any())
            {
                // Only the first group starts included, which keeps the single-included-group
                // lookup in CreateSettings valid until the user changes it.
                chipSpotGroupPreviewViewModels.First().IsIncluded = true;
            }

            return chipSpotGroupPreviewViewModels;
        }

        private static ChipSpotGroupTemplateModel CreateChipSpotGroupTemplateModel(List<ChipSpotTemplateModel> chipSpotTemplateModel)
        {
            // GroupBy never yields an empty group, so First always finds an element here.
            return new ChipSpotGroupTemplateModel
            {
                GroupId = chipSpotTemplateModel.First().GroupId,
                ChipSpots = chipSpotTemplateModel
            };
        }

        private IReadOnlyCollection<VariableEditorColumnsPreviewViewModel> CreateVariableEditorColumnsPreviewViewModels(
            VariableEditorTemplateModel variableEditorTemplateModel)
        {
            // A null or empty ShownColumns gives an empty array; otherwise one view model wraps
            // all shown columns.
            if (variableEditorTemplateModel.ShownColumns?.Any() != true)
            {
                return Array.Empty<VariableEditorColumnsPreviewViewModel>();
            }

            return new[]
            {
                new VariableEditorColumnsPreviewViewModel(variableEditorTemplateModel.ShownColumns, _previewDataGridRowsFactory)
            };
        }

        /// <summary>
        /// Keeps the first mark on an included item. For example, with A marked first but excluded
        /// and B and C included, A loses the mark, no item is first, and B becomes first. If no
        /// item is included, no item stays first.
        /// </summary>
        private void EnsureFirstIsIncluded()
        {
            var currentFirst = EvaluationItems.FirstOrDefault(e => e.IsFirst && !e.IsIncluded);
            if (currentFirst != null)
            {
                currentFirst.IsFirst = false;
            }

            // An item that is already first and included keeps the mark, so the mark moves only
            // when it has to.
            if (EvaluationItems.Any(e => e.IsFirst))
            {
                return;
            }

            var firstIncluded = EvaluationItems.FirstOrDefault(e => e.IsIncluded);

            if (firstIncluded != null)
            {
                firstIncluded.IsFirst = true;
            }
        }

        /// <summary>
        /// Called by child view models through IEvaluationMethodItemViewModelCallback, so selecting
        /// a tab goes through the SelectedItem setter and raises the tab flag.
        /// </summary>
        public void ItemSelected(EvaluationMethodItemViewModel item)
        {
            SelectedItem = item;
        }
    }
}
