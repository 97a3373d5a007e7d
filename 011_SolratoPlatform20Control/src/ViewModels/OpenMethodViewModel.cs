/*
 * Represents one open method tab of a MethodsViewModelBase owner, giving it a caption, active and
 * highlighted flags and a close command. The caption is the published name with its revision when
 * a positive published version was given, and the wrapped item's display name otherwise. It is
 * re-raised whenever the item reports a new display name. Activating the tab tells the owner
 * through SetActive. Closing unhooks the name listener and hands the item back to the owner's
 * CloseFolderItem.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Control.Immobilization.ViewModels;
using Solrato.Platform20.Control.Interfaces.Navigation;
using Solrato.Platform20.Control.MDLEditor.ViewModels;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Control.ViewModels
{
    public class OpenMethodViewModel : PropertyChangedNotifier
    {
        #region Fields
        private readonly MethodsViewModelBase _methodsViewModel;
        private DelegateCommand _closeItemCommand;
        private bool _isActive;
        private readonly string _publishedName;
        private readonly int _publishedVersion = -1;
        #endregion

        #region Properties
        /// <summary>
        /// With publishedName "Assay" and publishedVersion 3 this yields "Assay, rev 3"; a version
        /// of 0 or the default -1 falls back to Item.DisplayName.
        /// </summary>
        public string Name
        {
            get
            {
                if (_publishedVersion > 0)
                {
                    return $"{_publishedName}, rev {_publishedVersion}";
                }

                return Item.DisplayName;
            }
        }

        public bool IsActive
        {
            get { return _isActive; }

            // Every assignment clears the highlight, even one that leaves the value unchanged.
            // Only a change to true calls back into the owner; a change to false merely raises the
            // notification.
            set
            {
                IsHighlighted = false;
                if (_isActive == value)
                    return;

                _isActive = value;
                if (value)
                {
                    _methodsViewModel.SetActive(this);
                }

                RaisePropertyChanged(() => IsActive);
            }
        }

        private bool _isHighlighted;
        public bool IsHighlighted
        {
            get { return _isHighlighted; }
            set
            {
                if (_isHighlighted == value)
                    return;

                _isHighlighted = value;
                RaisePropertyChanged(() => IsHighlighted);
            }
        }

        /// <summary>
        /// Writes the backing field directly, so there is no property-change notification, no
        /// highlight reset and no callback to the owner.
        /// </summary>
        public void Unselect()
        {
            _isActive = false;
        }

        public FolderItemNavigationFlowViewModelBase<MethodTemplate> Item { get; }

        /// <summary>
        /// Created once on first access; CanCloseItem always returns true, so the command is always
        /// enabled.
        /// </summary>
        public DelegateCommand CloseItemCommand => _closeItemCommand ?? (_closeItemCommand = new DelegateCommand(CloseItem, CanCloseItem));
        #endregion

        #region Constructor
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed")]
        public OpenMethodViewModel(MethodsViewModelBase methodsViewModel, FolderItemNavigationFlowViewModelBase<MethodTemplate> item, string publishedName = null, int publishedVersion = -1)
        {
            _methodsViewModel = methodsViewModel;
            _publishedName = publishedName;
            _publishedVersion = publishedVersion;
            Item = item;
            // This subscription stays in place until CloseItem removes it.
            Item.DisplayNameChanged += DisplayNameChanged;
        }
        #endregion

        private void DisplayNameChanged(object sender, EventArgs e)
        {
            RaisePropertyChanged(() => Name);
        }
        #region Command methods

        public void CloseItem()
        {
            CloseItem(true);
        }

        /// <summary>
        /// The busy cursor is shown before the owner closes the item. The parameterless overload
        /// passes true for queryBeforeClosing.
        /// </summary>
        public void CloseItem(bool queryBeforeClosing)
        {
            BusyMouseCursor.Show();
            Item.DisplayNameChanged -= DisplayNameChanged;
            _methodsViewModel.CloseFolderItem(Item, queryBeforeClosing);
        }

        public bool CanCloseItem()
        {
            return true;
        }
        #endregion

        /// <summary>
        /// Decides by the runtime type of Item; any item that is none of the three known editor
        /// view models reports no changes.
        /// </summary>
        public bool MethodHasChanges()
        {
            switch (Item)
            {
                case MethodBuilderMainViewModel model: return model.MethodHasChanges();
                case ImmobilizationMainViewModel viewModel: return viewModel.MethodHasChanges();
                case MdlEditorMethodViewModel mdlEditorMethodViewModel: return mdlEditorMethodViewModel.MethodHasChanges();
            }
            return false;
        }
    }
}
