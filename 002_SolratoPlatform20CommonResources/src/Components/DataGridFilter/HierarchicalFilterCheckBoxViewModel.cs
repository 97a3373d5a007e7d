/*
 * Models one node of a tree of tri-state filter checkboxes. A leaf keeps its own selection, while
 * a node with children derives it from them: checked when all children are checked, unchecked when
 * none are, and null otherwise. Setting a node pushes a definite value down to every descendant
 * and then walks up through Parent so that each ancestor re-raises its derived state.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Solrato.Platform20.Common.PropertyChangedSupport;

namespace Solrato.Platform20.Common.Resources.Components.DataGridFilter
{
    public class HierarchicalFilterCheckBoxViewModel : PropertyChangedNotifier
        
    {
        private string _value;
        private string _title;
        private bool _requireServiceMode;
        private bool _selected;

        public ObservableCollection<HierarchicalFilterCheckBoxViewModel> ChildrenList { get; }

        public string Value
        {
            get => _value;
            set
            {
                if (_value != value)
                {
                    _value = value;
                    RaisePropertyChanged(() => Value);
                }               
            }
        }

        public string Title
        {
            get => _title;
            set
            {
                if (_title != value)
                {
                    _title = value;
                    RaisePropertyChanged(() => Title);
                }                
            }
        }

        public bool RequireServiceMode
        {
            get => _requireServiceMode;
            set
            {
                if (_requireServiceMode != value)
                {
                    _requireServiceMode = value;
                    RaisePropertyChanged(() => RequireServiceMode);
                }                
            }
        }

        /// <summary>
        /// The parent's constructor sets this; a root keeps null, which ends the upward
        /// notification.
        /// </summary>
        public HierarchicalFilterCheckBoxViewModel Parent { get; set; }

        public bool? Selected 
        {
            get
            {
                // A leaf answers from its stored value, and the stored value of a node with
                // children is not used. With children, one checked and one unchecked gives null,
                // and all unchecked gives false.
                if (ChildrenList.Count == 0)
                    return _selected;

                if (ChildrenList.All(item => item.Selected == true))
                    return true;

                // Null is the partly checked state, shown when at least one child is checked or
                // partly checked but not all are checked.
                if (ChildrenList.Any(item => item.Selected != false))
                    return null;

                return false;
            }
            set
            {
                // Null stores false and leaves the children unchanged; true or false is copied to
                // every child and from there to their children.
                _selected = value == true;
                RaisePropertyChanged(() => Selected);
                if (value != null)
                {
                    foreach (HierarchicalFilterCheckBoxViewModel child in ChildrenList)
                    {
                        child.Selected = value.Value;
                    }
                }
                // The parent's state is derived, so it only needs a change notification, which
                // NotifySelectedChanged passes on up to the root.
                Parent?.NotifySelectedChanged();
            }
        }

        public override string ToString()
        {
            return Title;
        }

        public void NotifySelectedChanged()
        {
            RaisePropertyChanged(() => Selected);
            Parent?.NotifySelectedChanged();
        }

        
        /// <summary>
        /// Builds an inner node that adopts the given children by setting their Parent; a null list
        /// becomes an empty one, so the node acts as a leaf.
        /// </summary>
        public HierarchicalFilterCheckBoxViewModel(string value, string title,
                                                   ObservableCollection<HierarchicalFilterCheckBoxViewModel> childrenList)
        {
            Value = value;
            Title = title;
            ChildrenList = childrenList ?? new ObservableCollection<HierarchicalFilterCheckBoxViewModel>();

            foreach (HierarchicalFilterCheckBoxViewModel item in ChildrenList)
            {
                item.Parent = this;
            }
            RaisePropertyChanged(() => HasChildren);
        }

        /// <summary>
        /// Builds a leaf with an initial selection; Parent is still null here, so the set notifies
        /// nothing above it.
        /// </summary>
        public HierarchicalFilterCheckBoxViewModel(string value, string title, bool isSelected, bool requireServiceMode)
        {
            Value = value;
            Title = title;
            ChildrenList = new ObservableCollection<HierarchicalFilterCheckBoxViewModel> {};
            Selected = isSelected;
            RequireServiceMode = requireServiceMode;
        }

        public bool HasChildren
        {
            get { return ChildrenList != null && ChildrenList.Count > 0; }
        }

        /// <summary>
        /// True when this node is fully checked or any node below it is; a partly checked node
        /// answers through its children.
        /// </summary>
        public bool IsAnySelected()
        {
            if (Selected == true) return true;
            if (ChildrenList.Count < 0) return false;
            return ChildrenList.Any(child => child.IsAnySelected());
        }
    }
}
