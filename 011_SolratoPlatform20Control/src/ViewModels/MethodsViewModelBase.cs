/*
 * Holds the shared state of the method workspace: the open method tabs, the item currently shown,
 * and whether the open-items browser is active. Selection goes through UnselectAllItems, which
 * subclasses extend. Every assignment to ShownItem recomputes the help context through the
 * abstract FindHelpContext. Closing a tab optionally asks the item for confirmation, detaches its
 * events and removes it. It then selects a neighbouring tab or falls back to the open workspace or
 * the instrument control view, and always disposes the item.
 */
namespace Solrato.Platform20.Control.ViewModels
{
    using System;
    using System.Collections.Specialized;
    using System.Linq;

    using Solrato.Platform20.Common.AssayManagement.Events;
    using Solrato.Platform20.Common.AssayManagement.Models.BrowseData;
    using Solrato.Platform20.Common.Help;
    using Solrato.Platform20.Common.ViewModels;
    using Solrato.Platform20.Control.Interfaces;
    using Solrato.Platform20.Control.Interfaces.Items;
    using Solrato.Platform20.Control.Interfaces.Navigation;
    using Solrato.Platform20.Control.Models;
    using Solrato.Platform20.DAL.Entity.Models;
    using System.Collections.ObjectModel;

    public abstract class MethodsViewModelBase : ValidatingViewModel
    {
        private object _shownItem;

        private bool _isOpenItemActive;

        private CurrentItemWorkspaceOpenViewModel _openWorkspace;

        /// <summary>
        /// Optional; every change to MethodItems is reported to it.
        /// </summary>
        private readonly IOpenItemsChangedCallback _openItemsChangedCallback;

        private bool _disposed;

        protected MethodsViewModelBase(
            IMainNavigationControl mainNavigationControl,
            MethodTemplateViewModelFactory methodTemplateFactory,
            IHelpManager help,
            CurrentItemWorkspaceOpenViewModel openWorkspace,
            IOpenItemsChangedCallback openItemsChangedCallback,
            bool allowOpen,
            bool allowNew)
        {
            MainNavigationControl = mainNavigationControl;
            MethodTemplateFactory = methodTemplateFactory;
            Help = help;
            _openWorkspace = openWorkspace;
            _openItemsChangedCallback = openItemsChangedCallback;

            MethodItems = new ObservableCollection<OpenMethodViewModel>();
            MethodItems.CollectionChanged += this.OnMethodItemsChanged;

            AllowOpen = allowOpen;
            AllowNew = allowNew;

            // The open workspace is shown at start. The field is set directly, so the AllowOpen
            // check in the property setter does not apply here.
            _isOpenItemActive = true;
            ShownItem = _openWorkspace;
        }
        
        /// <summary>
        /// Finds the help context based on the selected view or method
        /// </summary>
        /// <returns>Returns the help context for the currently viewed method</returns>
        protected abstract IHelpContext FindHelpContext();

        protected IHelpManager Help { get; }

        protected MethodTemplateViewModelFactory MethodTemplateFactory { get; }

        protected IMainNavigationControl MainNavigationControl { get; }

        private void OnMethodItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Runs for every add, remove or clear of MethodItems, including the Clear during
            // disposal.
            _openItemsChangedCallback?.ItemsChanged();
        }

        public void SetCurrentHelpContext()
        {
            Help.CurrentContext = this.FindHelpContext();
        }

        public void RefreshData()
        {
            // refresh list of methods
            OpenWorkspace.LoadListsWithData();
        }

        public ObservableCollection<OpenMethodViewModel> MethodItems { get; }

        public bool AllowOpen { get; }

        public bool AllowNew { get; }

        public bool HasOpenItems
        {
            get
            {
                return MethodItems.Count > 0;
            }
        }

        public bool IsOpenItemActive
        {
            get
            {
                return _isOpenItemActive;
            }

            set
            {
                // When opening is not allowed, the value can never change through this setter.
                if (!AllowOpen)
                {
                    return;
                }

                if (value == _isOpenItemActive)
                {
                    return;
                }

                this.UnselectAllItems();

                _isOpenItemActive = value;

                RaisePropertyChanged(() => IsOpenItemActive);

                if (value)
                {
                    // ShownItem is cleared before reloading, so if reloading fails the previous
                    // item is not left on screen.
                    ShownItem = null;

                    try
                    {
                        RefreshData();

                        ShownItem = _openWorkspace;
                    }
                    catch (Exception)
                    {
                        // On any reload failure, a missing-connection view is shown and the
                        // exception is rethrown to the caller.
                        ShownItem = new MissingDatabaseConnectionViewModel();

                        throw;
                    }
                }
            }
        }
        
        public object ShownItem
        {
            get
            {
                return _shownItem;
            }

            set
            {
                // The help context is recomputed on every assignment, even when the value has not
                // changed.
                SetAndRaise(value, () => ShownItem, ref _shownItem);
                
                SetCurrentHelpContext();
            }
        }

        public CurrentItemWorkspaceOpenViewModel OpenWorkspace
        {
            get
            {
                return _openWorkspace;
            }
        }

        /// <summary>
        /// Clears every selection, activates the item, then raises change notification for all
        /// properties.
        /// </summary>
        protected virtual void SelectItem(OpenMethodViewModel item)
        {
            UnselectAllItems();

            item.IsActive = true;

            RaiseAllPropertiesChanged();
        }

        protected virtual void UnselectAllItems()
        {
            UnselectBaseItems();
        }

        protected void UnselectBaseItems()
        {
            // Set without change notification; the caller is expected to raise what it needs.
            _isOpenItemActive = false;

            foreach (var item in MethodItems)
            {
                item.Unselect();
            }
        }

        internal void SetActive(OpenMethodViewModel openMethodViewModel)
        {
            // Shows the tab's folder item, which also updates the help context through the
            // ShownItem setter.
            ShownItem = openMethodViewModel.Item;
        }

        /// <summary>
        /// Handles the event when the open method is closed
        /// </summary>
        /// <param name="sender">The event sender</param>
        /// <param name="e">The event arguments</param>
        protected virtual void CloseFolderItem(object sender, FolderItemNavigationFlowViewModelBaseEventArgs<MethodTemplate> e)
        {
            // Raised by a folder item itself; it is closed with a confirmation query.
            CloseFolderItem(e.Item, true);
        }

        /// <summary>
        /// Handles the event when the open method is closed
        /// </summary>
        /// <param name="sender">The event sender</param>
        /// <param name="e">The event arguments</param>
        protected virtual void CloseFolderItem(object sender, OpenAndCloseFolderItemEventArgs e)
        {
            // Only method entries are handled. The open tab is matched by its template id against
            // the entry id, and requests for methods that are not open are ignored.
            if (e.Item is RunMethodBrowseData)
            {
                var methodsVM = MethodItems.FirstOrDefault(r => r.Item.Model.MethodTemplateId == e.Item.Id);

                if (methodsVM == null)
                {
                    return;
                }

                CloseFolderItem(methodsVM.Item, true);
            }
        }

        /// <summary>
        /// Closes the specified folder item
        /// </summary>
        /// <param name="folderItem">The navigation flow view model</param>
        /// <param name="queryBeforeClosing">Specifies whether to ask the user before closing </param>
        public virtual void CloseFolderItem(
            FolderItemNavigationFlowViewModelBase<MethodTemplate> folderItem,
            bool queryBeforeClosing)
        {
            if (folderItem == null)
            {
                throw new ArgumentNullException(nameof(folderItem));
            }

            // If the item declines, it stays open and keeps its event subscriptions.
            if (queryBeforeClosing && !folderItem.QueryClosing())
            {
                return;
            }

            folderItem.CloseFolderItem -= CloseFolderItem;
            folderItem.FolderItemAddedToQueue -= this.OnFolderItemAddedToQueue;

            // A copy is used to locate the entry and its index before removing it from the
            // observable collection.
            var methodItems = MethodItems.ToList();

            var itemIndex = methodItems.FindIndex(a => a.Item == folderItem);

            // An item that is not among the open tabs causes an exception before any removal.
            if (itemIndex < 0)
            {
                throw new ArgumentNullException(nameof(folderItem));
            }

            var wasActive = methodItems[itemIndex].IsActive;

            // Deselect and remove current shown item
            methodItems[itemIndex].IsActive = false;
            MethodItems.Remove(methodItems[itemIndex]);

            try
            {
                // With no tabs left, the open workspace becomes active when opening is allowed;
                // otherwise the view switches to instrument control.
                if (MethodItems.Count == 0)
                {
                    if (AllowOpen)
                    {
                        IsOpenItemActive = true;
                    }
                    else
                    {
                        MainNavigationControl.ShowInstrumentControlView();
                    }

                    return;
                }

                if (wasActive)
                {
                    // Activates the tab to the left of the closed one, clamped to the first. For
                    // example, closing index 2 selects index 1, and closing index 0 selects the
                    // new index 0.
                    var newActiveItemIndex = itemIndex - 1;

                    if (newActiveItemIndex <= 0)
                    {
                        newActiveItemIndex = 0;
                    }

                    SelectItem(MethodItems[newActiveItemIndex]);
                }
            }
            finally
            {
                // The closed item is disposed even on the early return or when selecting a new tab
                // throws.
                folderItem.Dispose();
            }
        }

        protected virtual void OnFolderItemAddedToQueue(
            object sender,
            FolderItemNavigationFlowViewModelBaseEventArgs<MethodTemplate> e)
        {
            // Queued items are closed without confirmation, then the view switches to instrument
            // control.
            CloseFolderItem(e.Item, false);

            MainNavigationControl.ShowInstrumentControlView();
        }

        protected override void Dispose(bool disposing)
        {
            // Only the first call releases the open workspace and every open item. Clear then
            // raises one more collection change to the callback.
            if (!_disposed)
            {
                if (disposing)
                {
                    if (_openWorkspace != null)
                    {
                        _openWorkspace.Dispose();
                        _openWorkspace = null;
                    }

                    foreach (var method in MethodItems)
                    {
                        method.Item.Dispose();
                    }

                    MethodItems.Clear();
                }

                _disposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
