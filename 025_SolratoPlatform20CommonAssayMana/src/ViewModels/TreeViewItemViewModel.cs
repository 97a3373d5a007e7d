/*
 * Base tree node that pairs a data object with a TreeViewItem, keeping its parent, its children
 * and its expanded and selected state. Selecting a node raises that node's own SelectedFolderEvent
 * carrying the node itself, so listeners subscribe on each node they follow. Expanding or
 * collapsing a node also selects it. Folder paths are built by walking the Parent chain up to the
 * root.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Solrato.Platform20.Common.PropertyChangedSupport;

namespace Solrato.Platform20.Common.AssayManagement.ViewModels
{
    /// <summary>
    /// Base class for all ViewModel classes displayed by TreeViewItems.  
    /// This acts as an adapter between a raw data object and a TreeViewItem.
    /// </summary>
    public class TreeViewItemViewModel<TViewModel> : PropertyChangedNotifier
    {
        #region Data

        readonly ObservableCollection<TreeViewItemViewModel<TViewModel>> _children;
        bool _isSelected;
        TreeViewItemViewModel<TViewModel> _parent;

        #endregion Data

        public event EventHandler<SelectedTreeFolderEventArgs<TViewModel>> SelectedFolderEvent;
        /// <summary>
        /// Raises the event only when someone has subscribed; it is public, so another node's
        /// handler can forward its event through here.
        /// </summary>
        public void OnSelectedTreeFolderEventHandler(object sender, SelectedTreeFolderEventArgs<TViewModel> args)
        {
            if (SelectedFolderEvent != null)
            {
                SelectedFolderEvent(sender, args);
            }
        }
        
        #region Constructor

        /// <summary>
        /// Starts with no children; the parent is only stored, and this node is not added to its
        /// Children.
        /// </summary>
        protected TreeViewItemViewModel(TreeViewItemViewModel<TViewModel> parent)
        {
            _parent = parent;
            _children = new ObservableCollection<TreeViewItemViewModel<TViewModel>>();
        }

        #endregion Constructor

        #region Presentation Members

        /// <summary>
        /// Returns the collection of child items of this folder.  
        /// </summary>
        public ObservableCollection<TreeViewItemViewModel<TViewModel>> Children
        {
            get
            {
                return _children;
            }
        }

        /// <summary>
        /// Is the folder expanded. 
        /// </summary>
        protected virtual bool IsExpandedBackingField { get; set; }
        public virtual bool IsExpanded
        {
            get
            {
                return IsExpandedBackingField;
            }

            set
            {
                // Both expanding and collapsing select the node first, so the selection event
                // fires before the IsExpanded notification.
                if (IsExpandedBackingField == value)
                    return;

                IsExpandedBackingField = value;
                IsSelected = true;

                RaisePropertyChanged(() => IsExpanded);
            }
        }

        /// <summary>
        /// Gets/sets whether the TreeViewItem associated with this object is selected.
        /// </summary>
        public virtual bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                if (value == _isSelected)
                    return;

                _isSelected = value;
                RaisePropertyChanged(() => IsSelected);
                // The event fires only on becoming selected, after the IsSelected notification;
                // deselecting raises nothing.
                if (_isSelected)
                {
                    OnSelectedTreeFolderEventHandler(this, new SelectedTreeFolderEventArgs<TViewModel>(this));
                }
            }
        }

        /// <summary>
        /// Gets the parent.
        /// </summary>
        public TreeViewItemViewModel<TViewModel> Parent
        {
            get { return _parent; }
            set
            {
                // Changing the parent does not move the node between Children collections.
                if (value == _parent) return;
                _parent = value;
                RaisePropertyChanged(() => Parent);
            }
        }

        public string Name { get; set; }

        public string Description { get; set; }

        public Guid Id { get; set; }

        public string GetFolderPath
        {
            get
            {
                // Joins names from the root down with backslashes; a root named Assays with a
                // child named Kinetics gives Assays\Kinetics.
                return Parent == null ? Name : Parent.GetFolderPath + "\\" + Name;
            }

        }

        public List<string> GetFolderPathAsList
        {
            get
            {
                if (Parent == null)
                {
                    // The root creates a fresh list on each call, and every level below appends
                    // its own name, so the list runs root first.
                    return new List<string> { Name };
                }
                var returnpatListh = Parent.GetFolderPathAsList;
                returnpatListh.Add(Name);
                return returnpatListh;

            }
        }

        #endregion Presentation Members
    }
}
