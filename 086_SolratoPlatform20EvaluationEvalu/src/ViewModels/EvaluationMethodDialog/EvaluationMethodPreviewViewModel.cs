/*
 * Builds the read-only or editable preview shown in the evaluation method dialog from an
 * EvaluationMethodPreviewModel. The constructor wraps each evaluation item of the template in an
 * item view model and marks one as first. It then assembles the ordered list of method items and
 * selects the first of them. Item view models report back through this class: selection arrives
 * via ItemSelected, and inclusion changes run EnsureFirstIsIncluded. CreateSettings reads the
 * included items and the chosen chip spot group into EvaluationMethodCreatorSettings.
 */
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.ViewModel;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointDefinition;
using Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.EvaluationMethodCreation;
using Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.EvaluationMethodDialog;
using Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.Template;
using Solrato.Platform20.Evaluation.SpreadsheetExportPresentation.ViewModels.Template;
using Solrato.Platform20.Evaluation.RunPropertiesEditor.Models.Template;
using Solrato.Platform20.Evaluation.RunPropertiesEditor.ViewModels.Template;
using Solrato.Platform20.Evaluation.SolventCorrectionEditor.ViewModels.Template;
using Solrato.Platform20.Evaluation.VariableEditor.ViewModels.Template;
using System;
using System.Collections.Generic;
using System.Linq;
using EvaluationMethodViewModelCreator = Solrato.Platform20.Evaluation.EvaluationMethodPresentation.ViewModels.EvaluationMethodDialog.EvaluationMethodViewModelCreator;
using ReportToolPreviewViewModel = Solrato.Platform20.Evaluation.EvaluationMethodPresentation.ViewModels.EvaluationMethodDialog.ReportToolPreviewViewModel;
using IReportPointDefinitionsPreviewViewModelFactory = Solrato.Platform20.Evaluation.EvaluationMethodPresentation.ViewModels.EvaluationMethodDialog.IReportPointDefinitionsPreviewViewModelFactory;
using ReportPointDefinitionsPreviewViewModelFactory = Solrato.Platform20.Evaluation.EvaluationMethodPresentation.ViewModels.EvaluationMethodDialog.ReportPointDefinitionsPreviewViewModelFactory;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.ViewModels.EvaluationMethodDialog
{
    /// <summary>
    /// Acts as the callback for every item view model it creates, so selecting any of them updates
    /// SelectedItem here.
    /// </summary>
    public class EvaluationMethodPreviewViewModel : PropertyChangedNotifier, IEvaluationMethodItemViewModelCallback
    {
        /// <summary>
        /// Builds the report point definitions entry; it is swapped in by the four-argument
        /// constructor.
        /// </summary>
        private readonly IReportPointDefinitionsPreviewViewModelFactory _reportPointDefinitionsPreviewViewModelFactory;
        /// <summary>
        /// Shared by every preview item view model created here, including the per-evaluation-item
        /// ones.
        /// </summary>
        private readonly PreviewDataGridRowsFactory _previewDataGridRowsFactory;
        private EvaluationMethodItemViewModel _selectedItem;

        /// <summary>
        /// Leaves the template, items and MethodItems null. Because _selectedItem already defaults
        /// to null, the assignment raises no notification.
        /// </summary>
        public EvaluationMethodPreviewViewModel()
        {
            SelectedItem = null;
        }

        /// <summary>
        /// Uses the concrete default factories.
        /// </summary>
        public EvaluationMethodPreviewViewModel(
            EvaluationMethodPreviewModel evaluationMethodPreviewModel,
            bool isReadOnly)
            : this(evaluationMethodPreviewModel, isReadOnly, new ReportPointDefinitionsPreviewViewModelFactory(), new PreviewDataGridRowsFactory())
        {
        }

        public EvaluationMethodPreviewViewModel(
            EvaluationMethodPreviewModel evaluationMethodPreviewModel,
            bool isReadOnly,
            IReportPointDefinitionsPreviewViewModelFactory reportPointDefinitionsPreviewViewModelFactory,
            PreviewDataGridRowsFactory previewDataGridRowsFactory)
        {
            if (evaluationMethodPreviewModel == null)
            {
                // The null check comes before the factories are stored, so nothing is assigned
                // when it throws.
                throw new ArgumentNullException(nameof(evaluationMethodPreviewModel));
            }

            _reportPointDefinitionsPreviewViewModelFactory = reportPointDefinitionsPreviewViewModelFactory;
            _previewDataGridRowsFactory = previewDataGridRowsFactory;

            // An empty preview model leaves EvaluationItems, MethodItems and the template unset,
            // and IsReadOnly stays false.
            if (evaluationMethodPreviewModel.IsEmpty())
            {
                return;
            }

            EvaluationTemplateModel = evaluationMethodPreviewModel.EvaluationTemplateModel;
            // ToList copies the definitions, so later changes to the model's sequence do not reach
            // the preview.
            ReportPointDefinitions = evaluationMethodPreviewModel.ReportPointDefinitions.ToList();
            IsReadOnly = isReadOnly;

            // Each template item gets its own distinct group settings, computed eagerly by
            // GetDistinctGroupSettings.
            EvaluationItems = EvaluationTemplateModel.EvaluationItems
                .Select(e => CreateItemViewModel(e, GetDistinctGroupSettings(e)))
                .ToList();

            if (EvaluationItems.Any())
            {
                // In read-only mode the leading inactive items are skipped. For example, with
                // items inactive, inactive, active the count is 2, so the third item becomes
                // first. In editable mode the first item is always index 0.
                var numberOfIncludedItemsAtTheBeginning = !IsReadOnly
                    ? 0
                    : EvaluationTemplateModel.EvaluationItems.TakeWhile(e => !e.IsActive).Count();

                EvaluationItems.ElementAt(numberOfIncludedItemsAtTheBeginning).IsFirst = true;
            }

            MethodItems = CreateMethodItems();

            // The first entry in CreateMethodItems order is chip spot properties when present,
            // otherwise the report point definitions entry.
            var selectedEvaluationMethodItemViewModel = MethodItems.FirstOrDefault();
            if (selectedEvaluationMethodItemViewModel != null)
            {
                selectedEvaluationMethodItemViewModel.IsSelected = true;
            }
        }

        /// <summary>
        /// Set only when the preview model is not empty.
        /// </summary>
        private EvaluationTemplateModel EvaluationTemplateModel { get; }

        private IReadOnlyCollection<ReportPointDefinitionModel> ReportPointDefinitions { get; }

        private IReadOnlyCollection<EvaluationMethodItemViewModel> EvaluationItems { get; }

        /// <summary>
        /// Holds the sidebar order built by CreateMethodItems.
        /// </summary>
        public IEnumerable<EvaluationMethodItemViewModel> MethodItems { get; set; }

        public EvaluationMethodItemViewModel SelectedItem
        {
            get
            {
                // Every read of the property shows the busy cursor, including reads made by
                // bindings.
                BusyMouseCursor.Show();
                return _selectedItem;
            }
            set
            {
                // Assigning the same instance raises no PropertyChanged.
                if (_selectedItem == value)
                {
                    return;
                }

                _selectedItem = value;

                RaisePropertyChanged(() => SelectedItem);
            }
        }

        /// <summary>
        /// Non-null only when the template has chip spot edits; otherwise CreateSettings passes a
        /// null chip spot group id.
        /// </summary>
        private EvaluationPropertiesPreviewViewModel EvaluationProperties { get; set; }

        private bool IsReadOnly { get; }

        internal EvaluationMethodCreatorSettings CreateSettings()
        {
            // The three lists below are built from the same filtered list, so index i in each
            // refers to the same included item.
            var includedEvaluationItems = EvaluationItems
                .Where(e => e.IsIncluded)
                .ToList();
            var first = includedEvaluationItems.FirstOrDefault(e => e.IsFirst);
            var itemIdentifiers = includedEvaluationItems.Select(e => e.ItemId).ToList();
            var includedGroupIdentifiers = includedEvaluationItems.Select(e => e.IncludedGroupId).ToList();
            var customSettingsEnabled = includedEvaluationItems.Select(e => e.IsCustomOptionEnabled).ToList();
            // Guid.Empty signals that no included item is marked first.
            var firstId = first == null ? Guid.Empty : first.ItemId;
            // Single requires exactly one included chip spot group.
            // CreateChipSpotPreviewViewModels starts with the first group included.
            var chipSpotGroupId = EvaluationProperties?.Groups.Single(g => g.IsIncluded).GroupId;

            return new EvaluationMethodCreatorSettings(
                itemIdentifiers,
                includedGroupIdentifiers,
                customSettingsEnabled,
                firstId,
                chipSpotGroupId);
        }

        /// <summary>
        /// Passes EnsureFirstIsIncluded as the delegate for items to call, and this as their
        /// selection callback.
        /// </summary>
        private EvaluationMethodItemViewModel CreateItemViewModel(
            EvaluationItemBaseTemplateModel itemTemplateModel,
            IEnumerable<IGroupTemplateModel> distinctGroups)
        {
            return EvaluationMethodViewModelCreator.CreateItemViewModel(
                itemTemplateModel,
                distinctGroups,
                EnsureFirstIsIncluded,
                IsReadOnly,
                _previewDataGridRowsFactory,
                this);
        }

        private static IEnumerable<IGroupTemplateModel> GetDistinctGroupSettings(EvaluationItemBaseTemplateModel itemTemplateModel)
        {
            // Materialized so the groups are evaluated once rather than on each enumeration.
            return EvaluationMethodCreatorMapper.GetDistinctGroupSettings(itemTemplateModel).ToList();
        }

        private IEnumerable<EvaluationMethodItemViewModel> CreateMethodItems()
        {
            var items = new List<EvaluationMethodItemViewModel>();
            // The properties entry, holding the chip spot groups, appears only when chip spot
            // edits exist, and it is placed first.
            if (EvaluationTemplateModel.VariableEditorModel.ChipSpotEdits.Any())
            {
                EvaluationProperties = new EvaluationPropertiesPreviewViewModel(
                    CreateChipSpotPreviewViewModels(),
                    this);
                items.Add(EvaluationProperties);
            }

            // Fixed order follows: report point definitions, solvent correction, marker, variable
            // editor, then the evaluation items, export, presentation and PDF.
            items.AddRange(new EvaluationMethodItemViewModel[]
            {
                _reportPointDefinitionsPreviewViewModelFactory.CreateReportPointDefinitionsPreviewViewModel(
                    ReportPointDefinitions,
                    this),
                new SolventCorrectionPreviewViewModel(
                    EvaluationTemplateModel.SolventCorrectionModel,
                    _previewDataGridRowsFactory,
                    this),
                new MarkerPreviewViewModel(
                    EvaluationTemplateModel.MarkerModel,
                    _previewDataGridRowsFactory,
                    this),
                new VariableEditorPreviewViewModel(
                    EvaluationTemplateModel.VariableEditorModel,
                    _previewDataGridRowsFactory,
                    this)
            });

            items.AddRange(EvaluationItems);

            // ToDictionary throws if two evaluation items share an Id.
            var evaluationItemNames = EvaluationTemplateModel.EvaluationItems
                .ToDictionary(e => e.Id, e => e.Name);
            items.Add(new EvaluationExportPreviewViewModel(
                EvaluationTemplateModel.ExportModel,
                evaluationItemNames,
                _previewDataGridRowsFactory,
                this));

            // The same ReportToolPreviewViewModel type serves both report tools; the
            // MethodItemType argument tells them apart.
            items.Add(new ReportToolPreviewViewModel(
                EvaluationTemplateModel.PowerPointExportModel.MethodPreview,
                MethodItemType.ExportToPresentation,
                _previewDataGridRowsFactory,
                this));

            items.Add(new ReportToolPreviewViewModel(
                EvaluationTemplateModel.PortableDocumentFormatExportModel.MethodPreview,
                MethodItemType.ExportToPdf,
                _previewDataGridRowsFactory,
                this));

            return items;
        }

        private List<ChipSpotGroupPreviewViewModel> CreateChipSpotPreviewViewModels()
        {
            // Edits are grouped by GroupId, and each group becomes one group view model, in order
            // of first appearance.
            var result = EvaluationTemplateModel
                .VariableEditorModel
                .ChipSpotEdits
                .GroupBy(c => c.GroupId)
                .Select(g => new ChipSpotGroupPreviewViewModel(CreateChipSpotGroupTemplateModel(g.ToList())))
                .ToList();

            if (result.Any())
            {
                // Including the first group by default gives CreateSettings' Single call exactly
                // one included group to find.
                result.First().IsIncluded = true;
            }

            return result;
        }

        private static ChipSpotGroupTemplateModel CreateChipSpotGroupTemplateModel(List<ChipSpotTemplateModel> chipSpotTemplateModel)
        {
            // The list comes from a GroupBy group, so it is never empty and every entry shares
            // this GroupId.
            var first = chipSpotTemplateModel.First();
            var result = new ChipSpotGroupTemplateModel
            {
                GroupId = first.GroupId,
                ChipSpots = chipSpotTemplateModel
            };
            return result;
        }

        /// <summary>
        /// Moves the first marker onto an included item. For example, if items A(first, excluded),
        /// B(excluded) and C(included) exist, A loses the marker and C gains it. If nothing is
        /// included, no item stays first.
        /// </summary>
        private void EnsureFirstIsIncluded()
        {
            // Only the earliest such item is cleared. Items normally hold at most one first
            // marker, which is set by the constructor and this method.
            var invalid = EvaluationItems.FirstOrDefault(e => e.IsFirst && !e.IsIncluded);
            if (invalid != null)
            {
                invalid.IsFirst = false;
            }

            // An included item that already holds the marker is kept, even if an earlier item is
            // included.
            if (EvaluationItems.Any(e => e.IsFirst))
            {
                return;
            }

            var firstIncluded = EvaluationItems.FirstOrDefault(e => e.IsIncluded);
            if (firstIncluded == null)
            {
                return;
            }

            firstIncluded.IsFirst = true;
        }

        /// <summary>
        /// Called by item view models through IEvaluationMethodItemViewModelCallback.
        /// </summary>
        public void ItemSelected(EvaluationMethodItemViewModel item)
        {
            SelectedItem = item;
        }
    }
}
