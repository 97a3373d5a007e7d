/*
 * Base view model for an item opened from a folder. It wraps a model and exposes the item's
 * actions as commands, each pairing a virtual action with a virtual check. By default most actions
 * just raise a matching event carrying this view model, leaving the real work to subscribers.
 * Convert, print and export do nothing, and they and show-MDL stay disabled until a subclass
 * overrides their check. DisplayName raises its own event and a property-change notification when
 * it changes.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;

using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.Validation;

namespace Solrato.Platform20.Control.Interfaces.Navigation
{
    public class FolderItemNavigationFlowViewModelBase<TModel> : ValidationBase
    {
        /// <summary>
        /// Raised by the default Close. Every folder-item event here uses this view model both as
        /// sender and as the Item in its arguments.
        /// </summary>
        public event EventHandler<FolderItemNavigationFlowViewModelBaseEventArgs<TModel>> CloseFolderItem;
        public event EventHandler<FolderItemNavigationFlowViewModelBaseEventArgs<TModel>> SaveAsFolderItem;
        public event EventHandler<FolderItemNavigationFlowViewModelBaseEventArgs<TModel>> SaveFolderItem;
        public event EventHandler<FolderItemNavigationFlowViewModelBaseEventArgs<TModel>> PrerunFolderItem;
        public event EventHandler<FolderItemNavigationFlowViewModelBaseEventArgs<TModel>> ShowFolderItemMdl;
        public event EventHandler<FolderItemNavigationFlowViewModelBaseEventArgs<TModel>> AddFolderItemToRunQueue;
        /// <summary>
        /// Raised only through OnRaiseStartedEvent; no action in this class raises it.
        /// </summary>
        public event EventHandler<FolderItemNavigationFlowViewModelBaseEventArgs<TModel>> FolderItemAddedToQueue;
        /// <summary>
        /// Plain event raised before the property-change notification for DisplayName.
        /// </summary>
        public event EventHandler DisplayNameChanged;

        protected IMainNavigationControl MainNavigationControl { get; set; }

        public TModel Model { get; set; }

        /// <summary>
        /// Commands are created once and bound to the virtual methods, so a subclass that overrides
        /// an action or a check changes what its command runs or allows.
        /// </summary>
        public FolderItemNavigationFlowViewModelBase(TModel model, IMainNavigationControl mainNavigationControl)
        {
            Model = model;
            MainNavigationControl = mainNavigationControl;

            SaveCommand = new DelegateCommand(Save, CheckSave);
            SaveAsCommand = new DelegateCommand(SaveAs, CheckSaveAs);
            ConvertCommand = new DelegateCommand(ConvertMethod, CheckConvertMethod);
            PrerunCommand = new DelegateCommand(Prerun, CheckPrerun);
            ShowMdlCommand = new DelegateCommand(ShowMdl, CheckShowMdl);
            AddToRunQueueCommand = new DelegateCommand(AddToRunQueue, CheckAddToRunQueue);
            CloseCommand = new DelegateCommand(Close, CheckClose);
            PrintCommand = new DelegateCommand(Print, CheckPrint);
            ExportPositionsCommand = new DelegateCommand(ExportPositions, CheckExportPositions);
        }

        [SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate")]
        public DelegateCommand SaveCommand { get; }
        [SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate")]
        public DelegateCommand SaveAsCommand { get; }
        [SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate")]
        public DelegateCommand ConvertCommand { get; }
        [SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate")]
        public DelegateCommand PrerunCommand { get; }
        [SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate")]
        public DelegateCommand ShowMdlCommand { get; }
        [SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate")]
        public DelegateCommand AddToRunQueueCommand { get; }
        [SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate")]
        public DelegateCommand CloseCommand { get; }
        [SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate")]
        public DelegateCommand PrintCommand { get; }

        /// <summary>
        /// Export is disabled by default: CheckExportPositions returns false and ExportPositions is
        /// empty.
        /// </summary>
        public DelegateCommand ExportPositionsCommand { get; }

        /// <summary>
        /// Empty hook for subclasses; this class never calls it.
        /// </summary>
        public virtual void InitialOpening()
        {
        }

        protected virtual void Save()
        {
            OnSaveFolderItem(this);
        }

        protected virtual bool CheckSave()
        {
            return true;
        }

        /// <summary>
        /// Returns true here; subclasses can override it to refuse closing. This class does not
        /// call it itself.
        /// </summary>
        public virtual bool QueryClosing()
        {
            return true;
        }

        /// <summary>
        /// The only way to raise FolderItemAddedToQueue, so subclasses must call it themselves.
        /// </summary>
        protected void OnRaiseStartedEvent()
        {
            FolderItemAddedToQueue?.Invoke(this, new FolderItemNavigationFlowViewModelBaseEventArgs<TModel>(this));
        }

        protected virtual void SaveAs()
        {
            OnSaveAsFolderItem(this);
        }

        protected virtual bool CheckSaveAs()
        {
            return true;
        }

        /// <summary>
        /// Conversion does nothing, and its check below returns false, so the command stays
        /// disabled until a subclass overrides both.
        /// </summary>
        protected virtual void ConvertMethod()
        {
        }

        protected virtual bool CheckConvertMethod()
        {
            return false;
        }

        protected virtual void Prerun()
        {
            OnPrerunFolderItem(this);
        }

        protected virtual bool CheckPrerun()
        {
            return true;
        }

        protected virtual void ShowMdl()
        {
            OnShowFolderItemMdl(this);
        }

        /// <summary>
        /// Show-MDL has a working default action, but this check returns false, so the command
        /// stays disabled until a subclass enables it.
        /// </summary>
        protected virtual bool CheckShowMdl()
        {
            return false;
        }

        protected virtual void AddToRunQueue()
        {
            OnAddFolderItemToRunQueue(this);
        }

        protected virtual bool CheckAddToRunQueue()
        {
            return true;
        }

        /// <summary>
        /// Like export, printing has an empty action and a check that returns false.
        /// </summary>
        protected virtual bool CheckPrint()
        {
            return false;
        }

        protected virtual bool CheckExportPositions()
        {
            return false;
        }

        protected virtual void Close()
        {
            OnCloseFolderItem(this);
        }
        
        protected virtual void Print()
        {
        }
        protected virtual void ExportPositions()
        {
        }
        protected virtual bool CheckClose()
        {
            return true;
        }

        /// <summary>
        /// Each raiser invokes with the null-conditional operator, so with no subscribers the
        /// matching action has no effect.
        /// </summary>
        private void OnCloseFolderItem(FolderItemNavigationFlowViewModelBase<TModel> folderItem)
        {
            CloseFolderItem?.Invoke(this, new FolderItemNavigationFlowViewModelBaseEventArgs<TModel>(folderItem));
        }

        private void OnSaveAsFolderItem(FolderItemNavigationFlowViewModelBase<TModel> folderItem)
        {
            SaveAsFolderItem?.Invoke(this, new FolderItemNavigationFlowViewModelBaseEventArgs<TModel>(folderItem));
        }

        private void OnSaveFolderItem(FolderItemNavigationFlowViewModelBase<TModel> folderItem)
        {
            SaveFolderItem?.Invoke(this, new FolderItemNavigationFlowViewModelBaseEventArgs<TModel>(folderItem));
        }

        private void OnPrerunFolderItem(FolderItemNavigationFlowViewModelBase<TModel> folderItem)
        {
            PrerunFolderItem?.Invoke(this, new FolderItemNavigationFlowViewModelBaseEventArgs<TModel>(folderItem));
        }

        private void OnShowFolderItemMdl(FolderItemNavigationFlowViewModelBase<TModel> folderItem)
        {
            ShowFolderItemMdl?.Invoke(this, new FolderItemNavigationFlowViewModelBaseEventArgs<TModel>(folderItem));
        }

        private void OnAddFolderItemToRunQueue(FolderItemNavigationFlowViewModelBase<TModel> folderItem)
        {
            AddFolderItemToRunQueue?.Invoke(this, new FolderItemNavigationFlowViewModelBaseEventArgs<TModel>(folderItem));
        }

        private string _displayName;

        public string DisplayName
        {
            get { return _displayName; }
            // Protected setter: only subclasses can set the item's name.
            protected set
            {
                // An unchanged value returns early, so neither notification fires.
                if (_displayName == value)
                {
                    return;
                }
                
                _displayName = value;
                RaiseDisplayNameChanged();
            }
        }

        private void RaiseDisplayNameChanged()
        {
            DisplayNameChanged?.Invoke(this, EventArgs.Empty);
            // DisplayNameChanged handlers run before property-change listeners.
            RaisePropertyChanged(() => DisplayName);
        }

    }

    /// <summary>
    /// Event data naming the view model that raised a folder-item event; in this class Item is the
    /// same object as the sender.
    /// </summary>
    public class FolderItemNavigationFlowViewModelBaseEventArgs<TModel> : EventArgs
    {
        public FolderItemNavigationFlowViewModelBase<TModel> Item { get; private set; }

        public FolderItemNavigationFlowViewModelBaseEventArgs(FolderItemNavigationFlowViewModelBase<TModel> item)
        {
            Item = item;
        }
    }
}
