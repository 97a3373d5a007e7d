/*
 * Exposes kinetics/affinity blank-subtraction settings to the UI. BlankSubtractionMode and
 * IsKeepWithinLigand read and write the settings object directly. On a real change, each raises
 * PropertyChanged and tells the callback that the blank definition changed. A general
 * BlankSubtractionViewModel is built over the model and the settings' nested blank-subtraction
 * settings, and it is enabled only in SubtractBlanksInSearchScope mode. UpdateSettings swaps in
 * new settings and rebuilds that inner view model, so views must re-bind through the notification
 * raised there.
 */
using System;
using System.Linq.Expressions;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.BlankSubtraction.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.BlankSubtraction;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels 
{
    public class KineticsAffinityBlankSubtractionViewModel : PropertyChangedNotifier, IDisposable
    {
        private readonly IBlankSubtractionViewModelCallback _callback;
        private readonly IGxPFeature _gxPFeature;
        private bool _disposed;

        private KineticsAffinityBlankSubtractionSettings Settings { get; set; }

        private KineticsAffinityBlankSubtractionModel Model { get; set; }

        public BlankSubtractionViewModel BlankSubtractionViewModel { get; private set; }

        /// <summary>
        /// IsLocked and IsLockable read the GxP feature on every access, so they aren't cached.
        /// </summary>
        public bool IsLocked
        {
            get { return _gxPFeature.IsLocked; }
        }

        public bool IsLockable
        {
            get { return _gxPFeature.IsLockable; }
        }

        /// <summary>
        /// The setter keeps the inner view model's IsEnabled in step with the mode before
        /// notifying. The callback is optional and is skipped when null.
        /// </summary>
        public BlankSubtractionMode BlankSubtractionMode
        {
            get { return this.Settings.BlankSubtractionMode; }

            set
            {
                if (value == this.BlankSubtractionMode)
                {
                    return;
                }

                this.Settings.BlankSubtractionMode = value;
                this.BlankSubtractionViewModel.IsEnabled = value == BlankSubtractionMode.SubtractBlanksInSearchScope;
                this.RaisePropertyChanged(() => this.BlankSubtractionMode);
                this._callback?.SelectedBlankDefinitionChanged();
            }
        }

        public bool IsKeepWithinLigand
        {
            get { return this.Settings.IsKeepWithinLigand; }

            set
            {
                if (value == this.Settings.IsKeepWithinLigand)
                {
                    return;
                }

                this.Settings.IsKeepWithinLigand = value;
                this.RaisePropertyChanged(() => this.IsKeepWithinLigand);
                this._callback?.SelectedBlankDefinitionChanged();
            }
        }

        /// <summary>
        /// Only settings is required here. Model, callback and gxPFeature are stored as given and
        /// handed to the inner view model.
        /// </summary>
        public KineticsAffinityBlankSubtractionViewModel(KineticsAffinityBlankSubtractionModel model, KineticsAffinityBlankSubtractionSettings settings, IBlankSubtractionViewModelCallback callback, IGxPFeature gxPFeature)
        {
            _callback = callback;
            _gxPFeature = gxPFeature;

            if (settings == null)
            {
                throw new ArgumentNullException("settings");
            }

            this.Settings = settings;
            this.Model = model;
            CreateBlankSubtractionViewModel();
        }

        /// <summary>
        /// The nested view model hides the blank-definition choice and search-dimension controls
        /// and turns on the median-of-consecutive-preceding-and-following option.
        /// </summary>
        private void CreateBlankSubtractionViewModel()
        {
            this.BlankSubtractionViewModel = new BlankSubtractionViewModel(
                this.Model,
                this.Settings.BlankSubtractionSettings,
                this._callback,
                _gxPFeature)
            {
                IsVisibleBlankDefinitionChoice = false,
                IsVisibleBlankDefinitionSearchDimension = false,
                IsMedianConsecutivePrecedingAndFollowing = true,
                IsEnabled = this.Settings.BlankSubtractionMode == BlankSubtractionMode.SubtractBlanksInSearchScope
            };
        }

        /// <summary>
        /// The three notifications follow the rebuild, so bindings pick up the new mode, flag and
        /// inner view model together. The callback isn't told about this change.
        /// </summary>
        public void UpdateSettings(KineticsAffinityBlankSubtractionSettings settings)
        {
            this.Settings = settings;
            CreateBlankSubtractionViewModel();
            this.RaisePropertyChanged(() => this.BlankSubtractionMode);
            this.RaisePropertyChanged(() => this.IsKeepWithinLigand);
            this.RaisePropertyChanged(() => this.BlankSubtractionViewModel);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only records disposal. Repeated calls return early, and nothing else is released.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            _disposed = true;
        }
    }
}
