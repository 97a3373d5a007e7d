/*
 * Code-behind for the folder tree: it commits renames from the edit box, moves folders and folder
 * items by drag and drop, expands a hovered folder after a delay, and passes keys and typed text
 * to a keyboard navigation helper. A folder drag starts in mouse move. It needs the start point
 * that left-button-down records, and then sends the selected folder under the "selectedFolder"
 * format. Drag enter records the tree item under the pointer and starts the expand timer, and drag
 * leave clears both. Drop picks its action from the payload format and is skipped when
 * QueryContinueDrag saw Escape.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Threading;
using Solrato.Platform20.Common.AssayManagement.ViewModels;
using Solrato.Platform20.DAL.Entity.Interfaces;
using TreeViewItem = System.Windows.Controls.TreeViewItem;

namespace Solrato.Platform20.Common.AssayManagement.Views
{
    /// <summary>
    /// Interaction logic for FolderTreeView.xaml
    /// </summary>
    public partial class FolderTreeView
    {
        /// <summary>
        /// While this is true, mouse move never starts a folder drag.
        /// </summary>
        public bool IsDragging { get; set; }
        /// <summary>
        /// The tree item under the pointer at the last drag enter. The timer expands it, and
        /// folder-item drops go into its folder. It is null after drag leave.
        /// </summary>
        private TreeViewItem _selectedTargetFolder;
        /// <summary>
        /// Holds the Escape state from the last QueryContinueDrag. Drop does nothing while it is
        /// true, and it is reset once DoDragDrop returns.
        /// </summary>
        private bool _isCancel;
        /// <summary>
        /// The point where the left button went down, relative to _parentWindow. It is the origin
        /// for IsDragMovement.
        /// </summary>
        private Point _mousePosition;
        /// <summary>
        /// True from left-button-down until button-up or the first drag attempt, so one press
        /// starts at most one drag.
        /// </summary>
        private bool _isMouseClicked;
        private Window _parentWindow;
        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread, which is why the handler
        /// goes through the Dispatcher.
        /// </summary>
        private readonly System.Timers.Timer _timer;
        readonly FolderTreeKeyboardNavigation _folderTreeKeyboardNavigation = new FolderTreeKeyboardNavigation();
        
        /// <summary>
        /// Initializes a new instance of the <see cref="FolderTreeView"/> class.
        /// </summary>
        public FolderTreeView()
        {
            this.InitializeComponent();
            
            _timer = new System.Timers.Timer();
            _timer.Elapsed += OnTimedEvent;
            // With a 500 ms interval, a dragged item must stay over a folder for half a second
            // before that folder expands. The timer only runs after drag enter starts it.
            _timer.Interval = 500;
        }

        ~FolderTreeView()
        {
            _timer.Elapsed -= OnTimedEvent;
        }

        /// <summary>
        /// Dispatcher.Invoke is synchronous, so the expansion runs on the UI thread before Stop is
        /// called. Stopping after the first tick means each drag enter expands its folder only
        /// once.
        /// </summary>
        private void OnTimedEvent(object source, System.Timers.ElapsedEventArgs e)
        {
            this.Dispatcher.Invoke(new Action(() =>
                {
                    // Drag leave may clear the target between the tick and this callback running
                    // on the UI thread.
                    if (_selectedTargetFolder == null)
                    {
                        return;
                    }

                    _selectedTargetFolder.IsExpanded = true; 
                }
            ));

            _timer.Stop();
        }

        /// <summary>
        /// When Enter is pressed in the rename box, the box text is copied into Name and the rename
        /// is committed if the item is in edit mode. Marking the event handled keeps this Enter
        /// from routing any further.
        /// </summary>
        private void UIElement_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Return)
            {
                return;
            }

            var control = sender as ContentControl;
            if (!(control?.Content is FolderViewModel item))
            {
                return;
            }

            item.Name = (e.OriginalSource as TextBox)?.Text;

            if (item.IsEditMode)
            {
                item.RenameCommand.Execute(null);   
            }

            e.Handled = true;
        }

        /// <summary>
        /// Losing focus commits the rename the same way as Enter, but it does not copy the TextBox
        /// text into Name first.
        /// </summary>
        private void UIElement_OnLostFocus(object sender, RoutedEventArgs e)
        {
            var control = sender as ContentControl;
            if (!(control?.Content is FolderViewModel item))
            {
                return;
            }

            if (item.IsEditMode)
            {
                item.RenameCommand.Execute(null);   
            }

            e.Handled = true;
        }

        [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "Not an unnecessary cast")]
        private void OnPreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Walks up the visual tree from the clicked element to its TreeViewItem, so a right
            // click on the label or icon still focuses the item row.
            DependencyObject depObj = (DependencyObject)e.OriginalSource;
            while (depObj != null && !(depObj is TreeViewItem))
                depObj = System.Windows.Media.VisualTreeHelper.GetParent(depObj);

            TreeViewItem treeViewItem = (TreeViewItem)depObj;

            if (treeViewItem == null)
                return;

            treeViewItem.Focus();

            e.Handled = true;
        }

        [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "Not an unnecessary cast")]
        private void FolderTreeView_OnDragEnter(object sender, DragEventArgs e)
        {
            // Drag enter only reacts when the tree has a FolderTreeViewModel. It allows Move only
            // for a FolderItemViewModel under "folderItem" and sets None for every other payload.
            if (!(e.OriginalSource is UIElement) || !(DataContext is FolderTreeViewModel))
            {
                return;
            }

            e.Effects = e.Data.GetDataPresent("folderItem") && e.Data.GetData("folderItem") is FolderItemViewModel ? DragDropEffects.Move : DragDropEffects.None;

            DependencyObject depObj = (DependencyObject)e.OriginalSource;
            while (depObj != null && !(depObj is TreeViewItem))
                depObj = System.Windows.Media.VisualTreeHelper.GetParent(depObj);

            _selectedTargetFolder = (TreeViewItem)depObj;

            if (_selectedTargetFolder == null)
            {
                return;
            }

            // Selects the hovered item and starts the expand timer.
            _selectedTargetFolder.IsSelected = true;
            _timer.Start();
        }

        private void FolderTreeView_OnDragLeave(object sender, DragEventArgs e)
        {
            // Stops any pending expansion and forgets the target, so a folder-item drop made after
            // leaving, without entering again, has no folder to go into.
            _timer.Stop();

            _selectedTargetFolder = null;
        }

        private void FolderTreeView_OnDrop(object sender, DragEventArgs e)
        {
            // The drop is handled before any checks, so an ignored drop does not route further.
            // The "folderItem" format is checked before "selectedFolder".
            e.Handled = true;

            if (_isCancel)
            {
                return;
            }

            var viewModel = DataContext as FolderTreeViewModel;
            if (viewModel == null)
                return;

            if (!viewModel.EnableDragDrop)
            {
                return;
            }

            if (e.Data.GetDataPresent("folderItem"))
            {
                if (e.Data.GetData("folderItem") is FolderItemViewModel)
                {
                    DropFolderItem(e);
                }
            }
            else if (e.Data.GetDataPresent("selectedFolder"))
            {
                var folderToMove = e.Data.GetData("selectedFolder") as FolderViewModel;
                // A folder move targets the tree's SelectedFolder, not the hovered item, and it
                // needs that folder to have an entity.
                if (folderToMove == null || viewModel.SelectedFolder?.FolderItem == null)
                {
                    return;
                }

                var currentlySelectedFolder = viewModel.SelectedFolder;
                if (!CheckIfOkToDrop(folderToMove, currentlySelectedFolder))
                {
                    return;
                }
                
                if (MessageBox.Show(
                        $"Are you sure you want to move folder \"{folderToMove.Name}\" to{Environment.NewLine}\"{viewModel.ParentPath}\"?",
                        "Moving folder...", MessageBoxButton.YesNo, MessageBoxImage.Question) ==
                    MessageBoxResult.Yes)
                {
                    // The busy cursor is shown before the move starts and is not reset in this
                    // handler.
                    Common.Services.BusyMouseCursor.Show();
                    DropFolder(folderToMove, currentlySelectedFolder, viewModel);
                }
            }
        }

        /// <summary>
        /// Moves the folder in the view model and refreshes the tree from the target folder. It
        /// then selects the moved folder again by Id so the selection follows it into its new
        /// place.
        /// </summary>
        private static void DropFolder(FolderViewModel folderToMove, FolderViewModel currentlySelectedFolder,
            FolderTreeViewModel viewModel)
        {
            IFolder folderEntry = currentlySelectedFolder.FolderItem;
            viewModel.MoveToFolder(folderToMove.Id, folderEntry.FolderId);
            currentlySelectedFolder.RefreshTreeCommand.Execute(currentlySelectedFolder);
            folderToMove.IsSelected = true;
            viewModel.SetSelectedFolder(folderToMove.Id);
        }

        /// <summary>
        /// Rejects a drop onto the root (no Parent), onto the folder itself, onto its current
        /// parent (nothing would change), onto any descendant, or onto a target whose entity parent
        /// is the moved folder. For example, dropping A onto A/B/C fails because IsParentOf walks
        /// C, B, A and finds A.
        /// </summary>
        private static bool CheckIfOkToDrop(FolderViewModel folderToMove, FolderViewModel currentlySelectedFolder)
        {
            var folderEntry = currentlySelectedFolder.FolderItem;
            if (folderEntry == null)
            {
                return false;
            }

            return folderToMove.Parent != null
                   && folderToMove.Id != folderEntry.FolderId
                   && folderToMove.Parent.Id != folderEntry.FolderId
                   && !IsParentOf(folderToMove, currentlySelectedFolder)
                   && !(folderEntry.ParentFolder != null && folderEntry.ParentFolder.FolderId == folderToMove.Id);
        }

        /// <summary>
        /// Climbs from newParent through Parent and compares Ids, returning true when folderToMove
        /// is an ancestor. newParent itself is not compared; CheckIfOkToDrop tests that case on its
        /// own. Every Parent is cast to FolderViewModel.
        /// </summary>
        private static bool IsParentOf(FolderViewModel folderToMove, FolderViewModel newParent)
        {
            var parent = newParent;
            while (parent.Parent != null)
            {
                parent = (FolderViewModel)parent.Parent;

                if (parent.Id == folderToMove.Id)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// A folder item goes into the folder of the item recorded at drag enter, not into
        /// SelectedFolder.
        /// </summary>
        private void DropFolderItem(DragEventArgs e)
        {
            var droppedData = e.Data.GetData("folderItem") as FolderItemViewModel;
            var tree = DataContext as FolderTreeViewModel;

            if (droppedData == null || tree == null || _selectedTargetFolder?.DataContext == null || ((FolderViewModel)_selectedTargetFolder.DataContext).FolderItem == null)
            {
                return;
            }

            tree.MoveToFolder(droppedData, ((FolderViewModel)_selectedTargetFolder.DataContext).FolderItem.FolderId);
        }

        private void FolderTreeView_OnPreviewMouseMove(object sender, MouseEventArgs e)
        {
            // A drag starts only after a recorded press and once the pointer has moved far enough
            // on either axis.
            if (!_isMouseClicked || !IsDragMovement(e.GetPosition(_parentWindow)))
            {
                return;
            }

            _isMouseClicked = false;

            var viewModel = DataContext as FolderTreeViewModel;

            // A drag is refused in these cases: no selected folder or no entity for it, a folder
            // in rename mode, IsDragging set, the left button not held, or a press on a
            // FrameworkElement other than a Border or TextBlock, such as the rename TextBox.
            if (viewModel?.SelectedFolder == null || viewModel.SelectedFolder.IsEditMode || viewModel.SelectedFolder.FolderItem == null ||
                IsDragging || e.LeftButton != MouseButtonState.Pressed ||
                ((e.OriginalSource is FrameworkElement) &&
                 !(e.OriginalSource is Border) && !(e.OriginalSource is TextBlock))) return;

            var parentItem = (DependencyObject)e.OriginalSource;
            if (parentItem == null)
                return;

            DataObject data = new DataObject("selectedFolder", viewModel.SelectedFolder);
            // DoDragDrop blocks until the drag ends, so resetting _isCancel afterwards makes every
            // new drag start uncancelled.
            DragDrop.DoDragDrop(parentItem, data, DragDropEffects.Move);
            _isCancel = false;
        }

        /// <summary>
        /// Gives the cursor the same rules that Drop applies through CheckIfOkToDrop, so a folder
        /// that would be rejected shows None. Payloads other than a folder keep the effect set at
        /// drag enter.
        /// </summary>
        private void FolderTreeView_OnDragOver(object sender, DragEventArgs e)
        {
            var viewModel = DataContext as FolderTreeViewModel;

            if (viewModel == null || !viewModel.EnableDragDrop ||
                viewModel.SelectedFolder?.FolderItem == null)
            {
                e.Effects = DragDropEffects.None;
                e.Handled = true;
                return;
            }

            FolderViewModel dataObject = null;
            if (e.Data.GetData("selectedFolder") is FolderViewModel)
            {
                dataObject = e.Data.GetData("selectedFolder") as FolderViewModel;
                if (dataObject == null)
                    return;
            }
            var currentlySelectedFolder = viewModel.SelectedFolder;
            IFolder targetFolder = currentlySelectedFolder.FolderItem;

            if (dataObject == null)
                return;
            // These conditions match CheckIfOkToDrop case for case, so the cursor feedback and the
            // drop result agree.
            if (dataObject.Parent == null || dataObject.Id == targetFolder.FolderId ||
                dataObject.Parent.Id == targetFolder.FolderId || IsParentOf(dataObject, currentlySelectedFolder) ||
                targetFolder.ParentFolder?.FolderId == dataObject.Id)
            {
                e.Effects = DragDropEffects.None;
                e.Handled = true;
            }
        }

        private void FolderTreeView_OnQueryContinueDrag(object sender, QueryContinueDragEventArgs e)
        {
            // Called repeatedly during the drag, so the latest Escape state is in place when Drop
            // runs.
            _isCancel = e.EscapePressed;
        }

        private void FolderTreeView_OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            _isMouseClicked = true;

            var visual = e.OriginalSource as Visual;
            // The window found here is the reference frame for both the start point and later
            // mouse-move positions.
            _parentWindow = Common.Resources.Helpers.VisualTreeHelperExtended.FindParent<Window>(visual);
            _mousePosition = e.GetPosition(_parentWindow);
        }

        private void FolderTreeView_OnPreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            _isMouseClicked = false;
        }

        public bool IsDragMovement(Point position)
        {
            // Either axis is enough. A press moved only vertically by at least
            // MinimumVerticalDragDistance counts as a drag.
            return Math.Abs(position.X - _mousePosition.X) >= SystemParameters.MinimumHorizontalDragDistance ||
                   Math.Abs(position.Y - _mousePosition.Y) >= SystemParameters.MinimumVerticalDragDistance;
        }

        private void FolderTreeView_OnKeyDown(object sender, KeyEventArgs e)
        {
            // Swallows Enter at tree level. Committing a rename with Enter is handled by the
            // item's PreviewKeyDown.
            if (e.Key == Key.Return)
            {
                e.Handled = true;
            }
        }

        private void FolderTreeView_OnKeyUp(object sender, KeyEventArgs e)
        {
            _folderTreeKeyboardNavigation.KeyUpHandler(e.Key);
        }

        private void FolderTreeView_OnTextInput(object sender, TextCompositionEventArgs e)
        {
            var folderTreeViewModel = DataContext as FolderTreeViewModel;
            if (folderTreeViewModel == null)
                return;

            // Typed text goes to the navigation helper, and a search over the view model runs
            // after each input.
            _folderTreeKeyboardNavigation.TextInputHandler(e.Text, folderTreeViewModel);
            _folderTreeKeyboardNavigation.Search(folderTreeViewModel);
        }
    }
}
