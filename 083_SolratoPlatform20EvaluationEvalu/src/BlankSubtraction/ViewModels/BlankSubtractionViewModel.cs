/*
 * Presents and edits one shared BlankSubtractionSettings object: the blank definition choice, the
 * search scope and the search dimension. Each selection setter writes straight into those settings
 * and then notifies the optional callback. Choice view models are rebuilt from the model whenever
 * blank definitions change, and the old ones are disposed first. Scope and dimension lists and
 * their selections are built lazily on first read and then cached. Lock state is read through from
 * the GxP feature on every get.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.BlankSubtraction.BlankDefinitionFinding;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.BlankSubtraction.ViewModels
{
    public class BlankSubtractionViewModel : PropertyChangedNotifier, IDisposable
    {
        private readonly IBlankSubtractionViewModelCallback _callback;
        private readonly BlankSubtractionModelBase _blanksSubtractionModel;
        private readonly BlankSubtractionSettings _settings;
        private readonly IGxPFeature _gxPFeature;
        private bool _isEnabled;
        private bool _isVisibleBlankDefinitionChoice;
        /// <summary>
        /// True only while the choice list change is raised, so a bound selector that resets its
        /// selection during the refresh cannot overwrite the settings.
        /// </summary>
        private bool _ignoreSetSelectedBlankDefinitionChoiceViewModel;
        /// <summary>
        /// UpdateBlankDefinitionChoiceViewModels assigns this directly, which bypasses the setter's
        /// write-back and callback.
        /// </summary>
        private BlankDefinitionChoiceViewModel _selectedBlankDefinitionChoiceViewModel;
        /// <summary>
        /// These scope and dimension lists and selections are built on first read and kept for the
        /// lifetime of this view model.
        /// </summary>
        private List<BlankDefinitionSearchScopeViewModel> _blankDefinitionSearchScopeViewModels;
        private BlankDefinitionSearchScopeViewModel _selectedBlankDefinitionSearchScopeViewModel;
        private bool _isVisibleBlankDefinitionSearchDimension;
        private List<BlankDefinitionSearchDimensionViewModel> _blankDefinitionSearchDimensionViewModels;
        private BlankDefinitionSearchDimensionViewModel _selectedBlankDefinitionSearchDimensionViewModel;

        /// <summary>
        /// Visibility flags start true, and the choice list is built at once, so the selected
        /// choice reflects the settings' current type key before any binding reads it.
        /// </summary>
        public BlankSubtractionViewModel(BlankSubtractionModelBase blanksSubtractionModel, BlankSubtractionSettings settings,
            IBlankSubtractionViewModelCallback callback, IGxPFeature gxPFeature)
        {
            _callback = callback;
            _blanksSubtractionModel = blanksSubtractionModel;
            _settings = settings;
            _gxPFeature = gxPFeature;
            IsVisibleBlankDefinitionChoice = true;
            IsVisibleBlankDefinitionSearchDimension = true;
            UpdateBlankDefinitionChoiceViewModels();
        }

        public bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                if (_isEnabled != value)
                {
                    _isEnabled = value;
                    RaisePropertyChanged(() => IsEnabled);
                }
            }
        }

        /// <summary>
        /// Read through on each get; no change notification is raised here when the feature's lock
        /// state changes.
        /// </summary>
        public bool IsLocked
        {
            get { return _gxPFeature.IsLocked; }
        }

        public bool IsLockable
        {
            get { return _gxPFeature.IsLockable; }
        }

        public bool IsVisibleBlankDefinitionChoice
        {
            get { return _isVisibleBlankDefinitionChoice; }
            set
            {
                if (_isVisibleBlankDefinitionChoice != value)
                {
                    _isVisibleBlankDefinitionChoice = value;
                    RaisePropertyChanged(() => IsVisibleBlankDefinitionChoice);
                }
            }
        }

        public List<BlankDefinitionChoiceViewModel> BlankDefinitionChoiceViewModels { get; private set; }

        public BlankDefinitionChoiceViewModel SelectedBlankDefinitionChoiceViewModel
        {
            get
            {
                return _selectedBlankDefinitionChoiceViewModel;
            }
            set
            {
                // Ignored while the list refresh is being raised; otherwise a real change stores
                // the chosen key in the settings.
                if (_ignoreSetSelectedBlankDefinitionChoiceViewModel)
                {
                    return;
                }

                if (_selectedBlankDefinitionChoiceViewModel != value)
                {
                    _selectedBlankDefinitionChoiceViewModel = value;
                    _settings.SelectedBlankDefinitionTypeKey = _selectedBlankDefinitionChoiceViewModel.Key;
                    // The key is written into the shared settings before the callback runs, so the
                    // callback observes the new selection.
                    _callback?.SelectedBlankDefinitionChanged();
                }
            }
        }

        /// <summary>
        /// Order matters: the model refreshes its choices, then applies its defaults to the
        /// settings, and only then are the view models rebuilt. This way the selection matches the
        /// new key, and the callback is told last.
        /// </summary>
        public void UpdateAtBlankDefinitionsChanged()
        {
            _blanksSubtractionModel.UpdateAtBlankDefinitionsChanged();
            _blanksSubtractionModel.SetDefaultSettings(_settings);
            UpdateBlankDefinitionChoiceViewModels();
            _callback?.SelectedBlankDefinitionChanged();
        }

        /// <summary>
        /// Disposes the previous choice view models and wraps each current choice model in a new
        /// one. It then picks the one whose key has settings equal to the stored key;
        /// SingleOrDefault yields null when none matches and throws if several do.
        /// </summary>
        private void UpdateBlankDefinitionChoiceViewModels()
        {
            DisposeBlankDefinitionChoiceViewModels();

            this.BlankDefinitionChoiceViewModels = _blanksSubtractionModel.BlankDefinitionChoiceModels.Select(model => new BlankDefinitionChoiceViewModel(model)).ToList();
            // Assigned to the field, not the property, so a rebuild neither writes back to the
            // settings nor fires the callback.
            this._selectedBlankDefinitionChoiceViewModel = (_settings.SelectedBlankDefinitionTypeKey == null)
                ? null
                : this.BlankDefinitionChoiceViewModels.SingleOrDefault(vm => vm.Key.EqualSettings(_settings.SelectedBlankDefinitionTypeKey));

            RaiseBlankDefinitionChoiceViewModelsChanged();
            RaisePropertyChanged(() => this.SelectedBlankDefinitionChoiceViewModel);
        }

        private void RaiseBlankDefinitionChoiceViewModelsChanged()
        {
            // The guard is reset in finally, so an exception from a change handler cannot leave
            // the selection setter disabled.
            _ignoreSetSelectedBlankDefinitionChoiceViewModel = true;
            try
            {
                RaisePropertyChanged(() => this.BlankDefinitionChoiceViewModels);
            }
            finally
            {
                _ignoreSetSelectedBlankDefinitionChoiceViewModel = false;
            }
        }
        
        /// <summary>
        /// Must be set before BlankDefinitionSearchScopeViewModels is first read, because the
        /// cached scope view models take this flag only when they are created.
        /// </summary>
        public bool IsMedianConsecutivePrecedingAndFollowing { get; set; }

        public List<BlankDefinitionSearchScopeViewModel> BlankDefinitionSearchScopeViewModels
        {
            get
            {
                if (this._blankDefinitionSearchScopeViewModels != null)
                {
                    return this._blankDefinitionSearchScopeViewModels;
                }

                this._blankDefinitionSearchScopeViewModels = BlankSubtractionModelBase.BlankDefinitionSearchScopes
                    .Select(searchScope =>
                    {
                        return new BlankDefinitionSearchScopeViewModel(searchScope, this.IsMedianConsecutivePrecedingAndFollowing);
                    })
                    .ToList();

                return this._blankDefinitionSearchScopeViewModels;
            }
        }

        public BlankDefinitionSearchScopeViewModel SelectedBlankDefinitionSearchScopeViewModel
        {
            get
            {
                if (this._selectedBlankDefinitionSearchScopeViewModel != null)
                {
                    return this._selectedBlankDefinitionSearchScopeViewModel;
                }

                // Lazily matched against the scope stored in the settings; Single throws if the
                // list holds no view model for that scope, or more than one.
                this._selectedBlankDefinitionSearchScopeViewModel = this.BlankDefinitionSearchScopeViewModels
                    .Single(vm => vm.BlankDefinitionSearchScope == this._settings.SelectedBlankDefinitionSearchScope);

                return this._selectedBlankDefinitionSearchScopeViewModel;
            }
            set
            {
                if (this._selectedBlankDefinitionSearchScopeViewModel != value)
                {
                    this._selectedBlankDefinitionSearchScopeViewModel = value;
                    this._settings.SelectedBlankDefinitionSearchScope = this._selectedBlankDefinitionSearchScopeViewModel.BlankDefinitionSearchScope;
                }
                // The change notification and the callback fire on every assignment, even an
                // unchanged one, so re-selecting the same scope still notifies the callback.
                RaisePropertyChanged(() => this.SelectedBlankDefinitionSearchScopeViewModel);
                _callback?.SelectedBlankDefinitionChanged();
            }
        }
        
        public bool IsVisibleBlankDefinitionSearchDimension
        {
            get { return this._isVisibleBlankDefinitionSearchDimension; }
            set
            {
                if (this._isVisibleBlankDefinitionSearchDimension != value)
                {
                    this._isVisibleBlankDefinitionSearchDimension = value;
                    RaisePropertyChanged(() => this.IsVisibleBlankDefinitionSearchDimension);
                }
            }
        }

        public List<BlankDefinitionSearchDimensionViewModel> BlankDefinitionSearchDimensionViewModels
        {
            get
            {
                if (this._blankDefinitionSearchDimensionViewModels != null)
                {
                    return this._blankDefinitionSearchDimensionViewModels;
                }

                // Built once from the static dimension list; unlike the scope list it takes no
                // flag, so its first read needs no prior setup.
                this._blankDefinitionSearchDimensionViewModels = BlankSubtractionModelBase.BlankDefinitionSearchDimensions
                    .Select(searchDimension =>
                    {
                        return new BlankDefinitionSearchDimensionViewModel(searchDimension);
                    })
                    .ToList();

                return this._blankDefinitionSearchDimensionViewModels;
            }
        }

        public BlankDefinitionSearchDimensionViewModel SelectedBlankDefinitionSearchDimensionViewModel
        {
            get
            {
                if (this._selectedBlankDefinitionSearchDimensionViewModel != null)
                {
                    return this._selectedBlankDefinitionSearchDimensionViewModel;
                }

                // Same lazy match as the scope selection, keyed on the settings' search dimension.
                this._selectedBlankDefinitionSearchDimensionViewModel = this.BlankDefinitionSearchDimensionViewModels
                    .Single(vm => vm.BlankDefinitionSearchDimension == this._settings.SelectedBlankDefinitionSearchDimension);

                return this._selectedBlankDefinitionSearchDimensionViewModel;
            }
            set
            {
                if (this._selectedBlankDefinitionSearchDimensionViewModel != value)
                {
                    this._selectedBlankDefinitionSearchDimensionViewModel = value;
                    this._settings.SelectedBlankDefinitionSearchDimension = this._selectedBlankDefinitionSearchDimensionViewModel.BlankDefinitionSearchDimension;
                }
                // As with scope, the notification and callback run even for an unchanged value.
                RaisePropertyChanged(() => this.SelectedBlankDefinitionSearchDimensionViewModel);
                _callback?.SelectedBlankDefinitionChanged();
            }
        }

        #region IDisposable Members

        private bool _disposed = false;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Runs once: the selection is cleared on either path, but the choice view models are
        /// disposed only when called from Dispose().
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                this._selectedBlankDefinitionChoiceViewModel = null;

                if (disposing)
                {
                    DisposeBlankDefinitionChoiceViewModels();
                }
                _disposed = true;
            }
        }

        private void DisposeBlankDefinitionChoiceViewModels()
        {
            // Null-checked because the list is null after disposal; setting it to null below makes
            // a second call a no-op.
            if (BlankDefinitionChoiceViewModels != null)
            {
                foreach (var vm in this.BlankDefinitionChoiceViewModels)
                {
                    vm.Dispose();
                }

                BlankDefinitionChoiceViewModels = null;
            }
        }

        #endregion
    }
}
