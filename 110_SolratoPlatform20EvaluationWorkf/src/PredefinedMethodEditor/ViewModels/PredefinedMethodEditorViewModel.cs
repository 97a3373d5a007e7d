/*
 * Loads predefined evaluation methods into the model, from the system archive or a chosen zip
 * file, and flattens them into FlattendTree. It shows them in up to three previews: the main one
 * (side 0) and two compare panes (sides 1 and 2). Selecting a tree item makes every method compare
 * itself against that method's evaluation items, then rebuilds the main preview. Item edits (add,
 * replace, delete, move) go through CompareMethodsLogic against pane 2 and then rebuild the panes
 * that show the changed method. PreviewMethod is the one path that builds a preview, optionally
 * keeps the previously selected evaluation item, stores it for its side and raises change
 * notifications. Loading and saving run the model work in a background task while the progress
 * service is shown.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.EvaluationWorkspace.ViewModels.EvaluationMethodDialog;
using Solrato.Platform20.Evaluation.Workflow.PredefinedMethodEditor.Models;
using Solrato.Platform20.Evaluation.Workflow.PredefinedMethodEditor.Models.DataModels;
using Solrato.Platform20.Evaluation.Workflow.PredefinedMethodEditor.Models.EqualityComparer;

namespace Solrato.Platform20.Evaluation.Workflow.PredefinedMethodEditor.ViewModels
{
	// ReSharper disable once ClassTooLong
	public class PredefinedMethodEditorViewModel : PropertyChangedNotifier
	{
        private readonly IDialogService _dialogService;
        private readonly IProgressService _progressService;
        /// <summary>
        /// Backing field for SelectedFlattendTreeItem; it is only written by that setter, which
        /// also reruns the item comparison.
        /// </summary>
        private FlattendTreeItem _selectedFlattendTreeItem;
        /// <summary>
        /// Passed to the comparer by ComparePreviews and flipped only when the comparer returns no
        /// message, so successful calls alternate between false and true.
        /// </summary>
        private bool _isPreviewCompared;
        private bool _comparePreview1;
        private bool _comparePreview2;
        private bool _showCompare;
        private bool _showCompareMethodsButton;
        /// <summary>
        /// Starts as an empty preview so the main pane has a view model before any method is
        /// selected.
        /// </summary>
        private EvaluationMethodPreviewViewModel _previewViewModel = new EvaluationMethodPreviewViewModel();
        private readonly PredefinedMethodEditorModel _model;
        /// <summary>
        /// Both flags start true; setting ShowOverview later also forces both compare panes to its
        /// value.
        /// </summary>
        private bool _showPreview = true;
        private bool _showOverview = true;

        /// <summary>
        /// Only the model is null-checked; the dialog and progress services are stored as given.
        /// </summary>
        internal PredefinedMethodEditorViewModel(PredefinedMethodEditorModel model, IDialogService dialogService,
            IProgressService progressService)
        {
            _dialogService = dialogService;
            _progressService = progressService;
            _model = model ?? throw new ArgumentNullException(nameof(model));
        }

        /// <summary>
        /// Each command property builds a new DelegateCommand on every read, wrapping one of the
        /// private actions below.
        /// </summary>
        public ICommand LoadSystemMethodsCommand => new DelegateCommand(LoadSystemMethods);

        public ICommand LoadZipFileMethodsCommand => new DelegateCommand(LoadZipFileMethods);

        public ICommand SaveAllMethodsCommand => new DelegateCommand(SaveAllMethods);

        public ICommand CompareEvalItemsCommand => new DelegateCommand(CompareEvalItems);

        public ICommand CopyPreview1ToClipboardCommand => new DelegateCommand(CopyPreview1ToClipboard);

        public ICommand CopyPreview2ToClipboardCommand => new DelegateCommand(CopyPreview2ToClipboard);

        public ICommand DisplayLicenseMappingContentCommand => new DelegateCommand(DisplayLicenseMappingContent);

        public ICommand ShowPreview1Command => new DelegateCommand(ShowPreview1);

        public ICommand HidePreview1Command => new DelegateCommand(HidePreview1);

        public ICommand ShowPreview2Command => new DelegateCommand(ShowPreview2);

        public ICommand HidePreview2Command => new DelegateCommand(HidePreview2);

        public ICommand ComaprePreviewsCommand => new DelegateCommand(ComparePreviews);

        public ICommand AddItemCommand => new DelegateCommand(AddItem);

        public ICommand MoveItemUpCommand => new DelegateCommand(MoveItemUp);

        public ICommand MoveItemDownCommand => new DelegateCommand(MoveItemDown);

        public ICommand DeleteItemCommand => new DelegateCommand(DeleteItem);

        public ICommand ReplaceItemCommand => new DelegateCommand(ReplaceItem);

        /// <summary>
        /// Rebuilds the flattened list from the model's current folders without loading anything.
        /// </summary>
        public ICommand UpdateTreeCommand => new DelegateCommand(UpdateAtMethodsLoaded);

        public EvaluationMethodPreviewViewModel PreviewViewModel
        {
            get => _previewViewModel;
            set
            {
                _previewViewModel = value;
                RaisePropertyChanged(() => PreviewViewModel);
            }
        }

        /// <summary>
        /// Plain auto-properties; their change notification comes from UpdateAtPreviewChanged after
        /// SetPreview assigns them.
        /// </summary>
        public string PreviewMethodName { get; set; }

        public string PreviewMethodDescription { get; set; }

        /// <summary>
        /// Recomputed from FlattendTree on each read, so it needs FlattendTree to be set, which
        /// UpdateAtMethodsLoaded does.
        /// </summary>
        public IEnumerable<string> AllMethodNames
        {
            get { return FlattendTree.Select(i => i.DisplayName); }
        }

		/// <summary>
		/// Replaced as a whole by UpdateAtMethodsLoaded; the edit commands hand this same list to
		/// CompareMethodsLogic.
		/// </summary>
		[SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly",
			Justification = "Binding to view.")]
		public List<FlattendTreeItem> FlattendTree { get; set; }

        /// <summary>
        /// Passed to CompareItem when the selection changes; changing it alone does not rerun the
        /// comparison.
        /// </summary>
        public bool IsRenameMode { get; set; }

        /// <summary>
        /// Walks the folders depth-first: each folder's own methods come before its subfolders'
        /// methods. Every item carries the folder display names joined by backslashes, with a
        /// trailing one. Methods whose Name contains "Empty" (ordinal, case-sensitive) are left
        /// out. Example: subfolder A holding method m and subfolder B holding n gives m with path
        /// "A\" and then n with path "A\B\".
        /// </summary>
        private static List<FlattendTreeItem> FlatTreeItems(
            IReadOnlyList<PredefinedMethodFolder> predefinedMethodFolders, string path)
        {
            var flatTreeItems = new List<FlattendTreeItem>();
            // A null folder list at any depth ends that branch with an empty list instead of
            // throwing.
            if (predefinedMethodFolders == null) return flatTreeItems;
            foreach (var predefinedMethodFolder in predefinedMethodFolders)
            {
                flatTreeItems.AddRange(predefinedMethodFolder.Methods.Where(predefinedMethod =>
                        !predefinedMethod.Name.Contains("Empty"))
                    .Select(predefinedMethod => new FlattendTreeItem(predefinedMethod,
                        path + predefinedMethodFolder.DisplayName + "\\")));
                // Recurses with the extended path, so nested methods are listed after the folder's
                // direct methods.
                flatTreeItems.AddRange(FlatTreeItems(predefinedMethodFolder.Subfolders,
                    path + predefinedMethodFolder.DisplayName + "\\"));
            }

            return flatTreeItems;
        }

        /// <summary>
        /// Both copy commands act only on the compare panes, never on the main preview.
        /// </summary>
        private void CopyPreview1ToClipboard()
        {
            EvaluationItemComparer.CopyPreviewToClipboard(ComparePreviewViewModel1);
        }

        private void CopyPreview2ToClipboard()
        {
            EvaluationItemComparer.CopyPreviewToClipboard(ComparePreviewViewModel2);
        }

        /// <summary>
        /// The move is applied to the method in pane 2. When DoMoveItemUp reports no change, no
        /// preview is rebuilt.
        /// </summary>
        private void MoveItemUp()
        {
            var selectedFlattendTreeItem = SelectedFlattendTreeItemPreview2;
            if (!CompareMethodsLogic.DoMoveItemUp(_dialogService, FlattendTree, selectedFlattendTreeItem,
                    ComparePreviewViewModel2))
            {
                return;
            }

            // update is true, so the evaluation item selected before the move is selected again in
            // the rebuilt preview.
            PreviewMethod(SelectedFlattendTreeItemPreview2, ComparePreviewViewModel2, 2, true);
            // Reference equality: pane 1 is rebuilt as well only when it shows the same tree item,
            // since its preview would otherwise still show the old order.
            if (SelectedFlattendTreeItemPreview1 == SelectedFlattendTreeItemPreview2)
            {
                PreviewMethod(SelectedFlattendTreeItemPreview1, ComparePreviewViewModel1, 1, true);
            }
        }

        /// <summary>
        /// Same sequence as MoveItemUp, using the downward move.
        /// </summary>
        private void MoveItemDown()
        {
            var selectedFlattendTreeItem = SelectedFlattendTreeItemPreview2;
            if (!CompareMethodsLogic.DoMoveItemDown(_dialogService, FlattendTree, selectedFlattendTreeItem,
                    ComparePreviewViewModel2))
            {
                return;
            }

            PreviewMethod(SelectedFlattendTreeItemPreview2, ComparePreviewViewModel2, 2, true);
            if (SelectedFlattendTreeItemPreview1 == SelectedFlattendTreeItemPreview2)
            {
                PreviewMethod(SelectedFlattendTreeItemPreview1, ComparePreviewViewModel1, 1, true);
            }
        }

        /// <summary>
        /// DoAddItem receives pane 1's preview and both panes' tree items. On success pane 2 is
        /// rebuilt, and the item selected in pane 1 is selected in it by name.
        /// </summary>
        private void AddItem()
        {
            var selectedFlattendTreeItem1 = SelectedFlattendTreeItemPreview1;
            var selectedFlattendTreeItem2 = SelectedFlattendTreeItemPreview2;

            if (!CompareMethodsLogic.DoAddItem(_dialogService, FlattendTree, ComparePreviewViewModel1,
                    selectedFlattendTreeItem1, selectedFlattendTreeItem2))
            {
                return;
            }

            // update is false, so the rebuild carries no earlier selection; the next call then
            // selects the pane-1 item by name, and nothing changes if pane 2 has no item with that
            // name.
            PreviewMethod(SelectedFlattendTreeItemPreview2, ComparePreviewViewModel2, 2, false);
            SelectPreviewEvaluationItem(ComparePreviewViewModel2,
                GetPreviouslySelectedEvaluationItemName(ComparePreviewViewModel1));
        }

        /// <summary>
        /// Deletes from pane 2's method and then rebuilds pane 2, plus pane 1 when it shows the
        /// same tree item. Both rebuilds use update false, so the earlier selection is not
        /// restored.
        /// </summary>
        private void DeleteItem()
        {
            var selectedFlattendTreeItem = SelectedFlattendTreeItemPreview2;
            if (!CompareMethodsLogic.DoDeleteItem(_dialogService, FlattendTree, ComparePreviewViewModel2,
                    selectedFlattendTreeItem, ""))
            {
                return;
            }

            PreviewMethod(SelectedFlattendTreeItemPreview2, ComparePreviewViewModel2, 2, false);
            if (SelectedFlattendTreeItemPreview1 == SelectedFlattendTreeItemPreview2)
            {
                PreviewMethod(SelectedFlattendTreeItemPreview1, ComparePreviewViewModel1, 1,
                    false);
            }
        }

        // ReSharper disable once TooManyDependencies
        private void ReplaceItem()
        {
            // DoReplaceItem receives both panes' previews and tree items. On success pane 2 is
            // rebuilt, pane 1 too if it shows the same item, and the pane-1 selection is applied
            // to pane 2 by name.
            var selectedFlattendTreeItem1 = SelectedFlattendTreeItemPreview1;
            var selectedFlattendTreeItem2 = SelectedFlattendTreeItemPreview2;
            if (!CompareMethodsLogic.DoReplaceItem(_dialogService, FlattendTree, ComparePreviewViewModel1,
                    ComparePreviewViewModel2, selectedFlattendTreeItem1, selectedFlattendTreeItem2))
            {
                return;
            }

            PreviewMethod(SelectedFlattendTreeItemPreview2, ComparePreviewViewModel2, 2, false);
            if (SelectedFlattendTreeItemPreview2 == SelectedFlattendTreeItemPreview1)
            {
                PreviewMethod(SelectedFlattendTreeItemPreview1, ComparePreviewViewModel1, 1,
                    false);
            }

            // The name is read from pane 1's current preview, which is the rebuilt one when both
            // panes share the tree item.
            SelectPreviewEvaluationItem(ComparePreviewViewModel2,
                GetPreviouslySelectedEvaluationItemName(ComparePreviewViewModel1));
        }

        /// <summary>
        /// A non-empty message from the comparer is shown as a warning and leaves the toggle
        /// unchanged. An empty or null result flips it, so the next call passes the opposite value.
        /// </summary>
        private void ComparePreviews()
        {
            var message = EvaluationItemComparer.ComparePreviews(ComparePreviewViewModel1, ComparePreviewViewModel2,
                _isPreviewCompared);
            if (!string.IsNullOrEmpty(message))
            {
                CompareMethodsLogic.ShowMessage(message, _dialogService, DialogImage.Warning);
            }
            else
            {
                _isPreviewCompared = !_isPreviewCompared;
            }
        }

        /// <summary>
        /// A cancelled dialog gives null and nothing happens. Otherwise the load starts and both
        /// compare panes are hidden.
        /// </summary>
        private void LoadZipFileMethods()
        {
            var zipFileName = AskUserForMethodsZipFileToOpen();
            if (zipFileName == null)
            {
                return;
            }

            // Not awaited: the async void method returns at its first await, so the hide calls
            // below run while the archive is still loading.
            LoadZipFileMethodsAsync(zipFileName);
            HidePreview1();
            HidePreview2();
        }

        /// <summary>
        /// Async void, so exceptions from the model are shown here as a warning, after the
        /// progress dialog is closed. A path that no longer exists is ignored silently.
        /// </summary>
        private async void LoadZipFileMethodsAsync(string zipFileName)
        {
            try
            {
                if (File.Exists(zipFileName))
                {
                    _progressService.Show("Loading predefined methods",
                        "Opening predefined methods zip-archive " + zipFileName, false);
                    _progressService.UpdateIndeterminate();

                    // The model call runs on a thread-pool thread. The rest of the method resumes
                    // on the captured synchronization context, where UpdateAtMethodsLoaded
                    // rebuilds and notifies the tree.
                    await Task.Run(() => _model.LoadPredefinedMethodZipArchive(zipFileName));
                    UpdateAtMethodsLoaded();
                }
            }
            catch (Exception ex)
            {
                _progressService.Close();
                CompareMethodsLogic.ShowMessage(ex.Message, _dialogService, DialogImage.Warning);
            }
            finally
            {
                // Runs on every path: after the catch block's own Close, and also when the file
                // did not exist and Show was never called.
                _progressService.Close();
            }
        }

        /// <summary>
        /// Returns the chosen path only when the dialog result is true. False or null (dismissed)
        /// give null, which LoadZipFileMethods treats as cancel.
        /// </summary>
        private string AskUserForMethodsZipFileToOpen()
        {
            string zipFileName = null;
            var dialogResult = _dialogService.ShowOpenFromFileDialog(ref zipFileName,
                "Predefined methods archive file (*.zip) |*.zip|All Files (*.*)|*.*",
                ".zip", "Open from file", null);
            if (dialogResult.GetValueOrDefault() && dialogResult == true)
            {
                return zipFileName;
            }

            return null;
        }

        /// <summary>
        /// Same pattern as LoadZipFileMethods, without a file prompt: the load starts and both
        /// compare panes are hidden before it finishes.
        /// </summary>
        private void LoadSystemMethods()
        {
            LoadSystemMethodsAsync();
            HidePreview1();
            HidePreview2();
        }

        /// <summary>
        /// There is no catch here, so an exception from the model leaves this async void method
        /// after finally closes the progress dialog, and is raised on the captured synchronization
        /// context.
        /// </summary>
        private async void LoadSystemMethodsAsync()
        {
            try
            {
                _progressService.Show("Loading predefined methods", "Loading system predefined methods.", false);
                _progressService.UpdateIndeterminate();

                await Task.Run(() => _model.LoadSystemPredefinedMethodZipArchive());
                UpdateAtMethodsLoaded();
            }
            finally
            {
                _progressService.Close();
            }
        }

        /// <summary>
        /// A null root folder or a null Subfolders list gives an empty list. AllMethodNames is
        /// notified too because it is derived from FlattendTree.
        /// </summary>
        private void UpdateAtMethodsLoaded()
        {
            FlattendTree = FlatTreeItems(_model?.RootFolder?.Subfolders, "");
            RaisePropertyChanged(() => FlattendTree);
            RaisePropertyChanged(() => AllMethodNames);
        }

        /// <summary>
        /// Starts the save and returns without waiting for it.
        /// </summary>
        private void SaveAllMethods()
        {
            SaveAllMethodsAsync();
        }

        /// <summary>
        /// Cancelling the folder dialog returns before Show, but finally still calls Close. With no
        /// catch, a failure in SaveAllPredefinedMethods leaves this async void method after the
        /// progress dialog is closed.
        /// </summary>
        private async void SaveAllMethodsAsync()
        {
            try
            {
                if (
                    !_dialogService.ShowFolderBrowserDialog(DialogFolderBrowserId.SaveAllPredefinedMethods,
                        out var selectedPath))
                {
                    return;
                }

                _progressService.Show("Saving",
                    "Saving predefined methods in folder " + selectedPath, false);
                _progressService.UpdateIndeterminate();

                await Task.Run(() => _model.SaveAllPredefinedMethods(selectedPath));
            }
            finally
            {
                _progressService.Close();
            }
        }

        /// <summary>
        /// The comparer gets FlattendTree, both panes' method names and the evaluation item
        /// selected in each pane (empty when none). Only a non-empty result is shown, as
        /// information.
        /// </summary>
        private void CompareEvalItems()
        {
            var message = EvaluationItemComparer.CompareEvalItemOfTwoMethods(FlattendTree, ComparePreviewMethodName1,
                ComparePreviewMethodName2, GetPreviouslySelectedEvaluationItemName(ComparePreviewViewModel1),
                GetPreviouslySelectedEvaluationItemName(ComparePreviewViewModel2));
            if (!string.IsNullOrEmpty(message))
            {
                CompareMethodsLogic.ShowMessage(message, _dialogService, DialogImage.Information);
            }
        }

        /// <summary>
        /// Builds a text form of the model's license mapping and shows it as an information
        /// message.
        /// </summary>
        private void DisplayLicenseMappingContent()
        {
            CompareMethodsLogic.ShowMessage(CompareMethodsLogic.LicenseMappingAsString(_model), _dialogService,
                DialogImage.Information);
        }

        /// <summary>
        /// Only stores and notifies; nothing else in this class reads it.
        /// </summary>
        public bool ShowPreview
        {
            get => _showPreview;
            set
            {
                _showPreview = value;
                RaisePropertyChanged(() => ShowPreview);
            }
        }

        /// <summary>
        /// The compare button is shown only while both panes are visible and compare mode is on.
        /// Example: with pane 2 visible and ShowCompare true, setting this to true makes
        /// ShowCompareMethodsButton true, and setting it to false hides the button.
        /// </summary>
        public bool ComparePreview1
        {
            get { return _comparePreview1; }
            set
            {
                _comparePreview1 = value;
                // The field is assigned first, so reading ComparePreview1 through its getter here
                // already sees the new value.
                ShowCompareMethodsButton = _comparePreview2 && ComparePreview1 && ShowCompare;
                RaisePropertyChanged(() => ComparePreview1);
            }
        }

        /// <summary>
        /// Builds pane 1's preview from its selected tree item, with no earlier selection carried
        /// over, then marks the pane visible.
        /// </summary>
        public void ShowPreview1()
        {
            PreviewMethod(SelectedFlattendTreeItemPreview1, ComparePreviewViewModel1, 1, false);
            ComparePreview1 = true;
        }

        /// <summary>
        /// Only hides the pane; its preview view model is kept.
        /// </summary>
        public void HidePreview1()
        {
            ComparePreview1 = false;
        }

        /// <summary>
        /// Written by SetPreview for side 1; it stays null after a rebuild when no tree item is
        /// selected for the pane.
        /// </summary>
        public EvaluationMethodPreviewViewModel ComparePreviewViewModel1 { get; set; }

        public string ComparePreviewMethodName1 { get; set; }

        public string ComparePreviewMethodDescription1 { get; set; }

        /// <summary>
        /// Plain auto-property without notification; the edit commands compare it by reference with
        /// SelectedFlattendTreeItemPreview2.
        /// </summary>
        public FlattendTreeItem SelectedFlattendTreeItemPreview1 { get; set; }

        /// <summary>
        /// Mirrors ComparePreview1 with the same three-part condition for the compare button.
        /// </summary>
        public bool ComparePreview2
        {
            get { return _comparePreview2; }
            set
            {
                _comparePreview2 = value;
                ShowCompareMethodsButton = _comparePreview1 && ComparePreview2 && ShowCompare;
                RaisePropertyChanged(() => ComparePreview2);
            }
        }

        public void ShowPreview2()
        {
            PreviewMethod(SelectedFlattendTreeItemPreview2, ComparePreviewViewModel2, 2, false);
            ComparePreview2 = true;
        }

        public void HidePreview2()
        {
            ComparePreview2 = false;
        }

        public EvaluationMethodPreviewViewModel ComparePreviewViewModel2 { get; set; }

        public string ComparePreviewMethodName2 { get; set; }

        public string ComparePreviewMethodDescription2 { get; set; }

        public FlattendTreeItem SelectedFlattendTreeItemPreview2 { get; set; }

        /// <summary>
        /// Sets both compare panes to the same visibility, which also recomputes the compare
        /// button. It then rebuilds the main preview, keeping its selected evaluation item; a null
        /// SelectedFlattendTreeItem gives an empty preview.
        /// </summary>
        public bool ShowOverview
        {
            get => _showOverview;
            set
            {
                _showOverview = value;
                ComparePreview1 = _showOverview;
                ComparePreview2 = _showOverview;
                PreviewMethod(SelectedFlattendTreeItem, PreviewViewModel, 0, true);
                RaisePropertyChanged(() => ShowOverview);
            }
        }

        /// <summary>
        /// BusyMouseCursor.Show is called on every set, even when the value does not change. The
        /// button condition is then recomputed with the new value.
        /// </summary>
        public bool ShowCompare
        {
            get => _showCompare;
            set
            {
                BusyMouseCursor.Show(); 
                _showCompare = value;
                ShowCompareMethodsButton = _comparePreview1 && ComparePreview2 && ShowCompare;
                RaisePropertyChanged(() => ShowCompare);
            }
        }

        /// <summary>
        /// Derived state: the three setters above write it; the getter does not compute it.
        /// </summary>
        public bool ShowCompareMethodsButton
        {
            get { return _showCompareMethodsButton; }
            set
            {
                _showCompareMethodsButton = value;
                RaisePropertyChanged(() => ShowCompareMethodsButton);
            }
        }

        /// <summary>
        /// Null only clears the field: no comparison runs, the main preview is not rebuilt and no
        /// change is raised. Otherwise every method in FlattendTree clears its EqualItems and
        /// compares itself against each evaluation item of the new method's template, using
        /// IsRenameMode. The selected method is included, since it is in FlattendTree. The main
        /// preview is rebuilt afterwards.
        /// </summary>
        public FlattendTreeItem SelectedFlattendTreeItem
        {
            get { return _selectedFlattendTreeItem; }
            set
            {
                if (value == null)
                {
                    _selectedFlattendTreeItem = null;
                    return;
                }

                foreach (var predefinedMethod in FlattendTree)
                {
                    // Cleared first so the results describe only the newly selected method.
                    predefinedMethod.EqualItems.Clear();
                    foreach (var evaluationItemBaseTemplateModel in value.EvaluationTemplateModel.EvaluationItems)
                    {
                        predefinedMethod.CompareItem(evaluationItemBaseTemplateModel, IsRenameMode);
                    }
                }

                // Assigned after the loop but before PreviewMethod, which reads the property back.
                _selectedFlattendTreeItem = value;
                PreviewMethod(SelectedFlattendTreeItem, PreviewViewModel, 0, true);
            }
        }

        /// <summary>
        /// side picks the target: 0 is the main preview, 1 and 2 are the compare panes. With update
        /// true, the name of the evaluation item selected in the current preview is read and
        /// selected again in the new one. A null tree item leaves panes 1 and 2 null but gives the
        /// main preview an empty view model. Notifications are raised once, at the end.
        /// </summary>
        private void PreviewMethod(FlattendTreeItem selectedFlattendTreeItemPreview,
            EvaluationMethodPreviewViewModel previewViewModel, int side, bool update)
        {
            var evaluationItemName = string.Empty;
            if (update)
            {
                // Must run before ClearPreview, which sets the target view model to null.
                evaluationItemName = GetPreviouslySelectedEvaluationItemName(previewViewModel);
            }

            // For side 0 this goes through the PreviewViewModel setter, so bindings briefly see
            // null before the new view model arrives.
            ClearPreview(side);

            var selectedMethod = GetSelectedMethod(selectedFlattendTreeItemPreview);
            if (selectedMethod != null)
            {
                // Every rebuild creates a new view model from a new preview model, so selection
                // state lives only in the new instance.
                var evaluationMethodPreviewViewModel = new EvaluationMethodPreviewViewModel(
                    PredefinedMethodEditorModel.CreateEvaluationMethodPreviewModel(selectedMethod),
                    true,
                    new PmeReportPointDefinitionsPreviewViewModelFactory(),
                    new PreviewDataGridRowsFactory(new PmePreviewDataGridRowFactory()));
                // An empty or unmatched name leaves the new preview's default selection in place.
                SelectPreviewEvaluationItem(evaluationMethodPreviewViewModel, evaluationItemName);
                SetPreview(evaluationMethodPreviewViewModel, selectedMethod.Name, selectedMethod.Description, side);
            }
            else if (side == 0)
            {
                var evaluationMethodPreviewViewModel = new EvaluationMethodPreviewViewModel();
                SetPreview(evaluationMethodPreviewViewModel, string.Empty, string.Empty, side);
            }

            UpdateAtPreviewChanged(side);
        }

        private void ClearPreview(int side)
        {
            SetPreview(null, null, null, side);
        }

        /// <summary>
        /// Assigns the three properties of one side; a side other than 0, 1 or 2 does nothing. Only
        /// side 0's view model goes through a notifying setter; UpdateAtPreviewChanged notifies the
        /// rest.
        /// </summary>
        private void SetPreview(EvaluationMethodPreviewViewModel evaluationMethodPreviewViewModel, string methodName,
            string methodDescription,
            int side)
        {
            if (side == 0)
            {
                PreviewViewModel = evaluationMethodPreviewViewModel;
                PreviewMethodName = methodName;
                PreviewMethodDescription = methodDescription;
            }

            if (side == 1)
            {
                ComparePreviewViewModel1 = evaluationMethodPreviewViewModel;
                ComparePreviewMethodName1 = methodName;
                ComparePreviewMethodDescription1 = methodDescription;
            }

            if (side == 2)
            {
                ComparePreviewViewModel2 = evaluationMethodPreviewViewModel;
                ComparePreviewMethodName2 = methodName;
                ComparePreviewMethodDescription2 = methodDescription;
            }
        }

        /// <summary>
        /// Returns null for a null tree item.
        /// </summary>
        public static PredefinedMethod GetSelectedMethod(FlattendTreeItem selectedFlattendTreeItemPreview)
        {
            return selectedFlattendTreeItemPreview?.PredefinedMethod;
         }

        /// <summary>
        /// Matches by exact, case-sensitive name. If nothing matches, the existing selection is
        /// left as it is; otherwise every item is deselected and the first match is selected.
        /// </summary>
        private static void SelectPreviewEvaluationItem(EvaluationMethodPreviewViewModel evaluationMethodPreviewViewModel,
            string evaluationItemName)
        {
            var evaluationMethodItemViewModel =
                evaluationMethodPreviewViewModel.MethodItems.FirstOrDefault(i => i.Name.Equals(evaluationItemName));
            if (evaluationMethodItemViewModel == null) return;
            evaluationMethodPreviewViewModel.MethodItems.ToList().ForEach(i => i.IsSelected = false);
            evaluationMethodItemViewModel.IsSelected = true;
        }

        /// <summary>
        /// Raises change for the three properties of the given side; this is needed because
        /// SetPreview writes most of them without notification.
        /// </summary>
        private void UpdateAtPreviewChanged(int side)
        {
            if (side == 0)
            {
                RaisePropertyChanged(() => PreviewViewModel);
                RaisePropertyChanged(() => PreviewMethodName);
                RaisePropertyChanged(() => PreviewMethodDescription);
            }

            if (side == 1)
            {
                RaisePropertyChanged(() => ComparePreviewViewModel1);
                RaisePropertyChanged(() => ComparePreviewMethodName1);
                RaisePropertyChanged(() => ComparePreviewMethodDescription1);
            }

            if (side == 2)
            {
                RaisePropertyChanged(() => ComparePreviewViewModel2);
                RaisePropertyChanged(() => ComparePreviewMethodName2);
                RaisePropertyChanged(() => ComparePreviewMethodDescription2);
            }
        }

        /// <summary>
        /// Returns empty when the preview is null or has no SelectedItem. Otherwise the name comes
        /// from the first MethodItems entry with IsSelected set, not from SelectedItem itself.
        /// </summary>
        private static string GetPreviouslySelectedEvaluationItemName(EvaluationMethodPreviewViewModel previewViewModel)
        {
            if (previewViewModel?.SelectedItem == null)
            {
                return string.Empty;
            }

            var evaluationMethodItemViewModel =
                previewViewModel.MethodItems.FirstOrDefault(i => i.IsSelected);
            return evaluationMethodItemViewModel == null
                ? string.Empty
                : evaluationMethodItemViewModel.Name;
        }

        /// <summary>
        /// Offers Yes and Cancel; only a Yes response gives true, so any other way of closing the
        /// dialog counts as no.
        /// </summary>
        public bool QuestionMessage(string message)
        {
            var buttons = new[]
            {
                new DialogCommandButtonViewModel("Yes",
                    DialogResponse.Yes, false, true),
                new DialogCommandButtonViewModel("Cancel",
                    DialogResponse.Cancel, true, false)
            };
            var result = _dialogService.ShowMessageBox(message, buttons, DialogImage.Question);

            return result == DialogResponse.Yes;
        }
    }
}
