/*
 * Edits an affinity range definition made of a relative time, a position relative to an injection,
 * and a window. Edits go to a private AffinityRangeModel working copy. Visibility is stored on the
 * shared all-series settings model, and changes are reported to a callback. Reset replaces the
 * working copy with defaults. Apply only raises ApplyClicked, so the owner reads the edited values
 * through CloneModel. CopyModelFrom loads a clone of an external model. Text inputs are parsed
 * with the current culture, and invalid entries are dropped silently.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.CurveMath;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointDefinition;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels
{
    public class AffinityRangeSettingsViewModel : PropertyChangedNotifier, IDisposable
    {
        private readonly IAffinityRangeVisibleCallback _affinityRangeVisibleCallback;
        private readonly AffinityRangeAllSeriesSettingsModel _affinityRangeAllSeriesSettingsModel;
        private readonly IGxPFeature _gxPFeature;
        /// <summary>
        /// Drives only the count shown in ApplyText.
        /// </summary>
        private int _selectedCount;
        private bool _disposed;

        /// <summary>
        /// Raised by ApplyCommand; handlers are expected to fetch the edited values via CloneModel.
        /// </summary>
        public event EventHandler ApplyClicked;

        /// <summary>
        /// Assigned only from a new default model or from a Clone result, never from the caller's
        /// instance itself.
        /// </summary>
        private AffinityRangeModel Model { get; set; }

        public bool IsLocked => _gxPFeature.IsLocked;

        public bool IsLockable => _gxPFeature.IsLockable;

        public bool IsVisible
        {
            get
            {
                return _affinityRangeAllSeriesSettingsModel.IsAffinityRangeVisible;
            }
            set
            {
                if (_affinityRangeAllSeriesSettingsModel.IsAffinityRangeVisible == value)
                {
                    return;
                }

                // The order is to store the value, notify bindings, then tell the callback, so the
                // callback sees the new value when it reads the settings model.
                _affinityRangeAllSeriesSettingsModel.IsAffinityRangeVisible = value;
                RaisePropertyChanged(() => IsVisible);
                _affinityRangeVisibleCallback.AffinityRangeVisibleChanged();
            }
        }

        public string RelativeTime
        {
            get
            {
                return Model.RelativeTime.ToString(NumberFormatInfo.CurrentInfo);
            }
            set
            {
                // Text that fails to parse or validate leaves the model unchanged. PropertyChanged
                // is still raised so the bound text reverts to the stored value. For example,
                // "abc" fails to parse and the field shows the previous time again.
                if (double.TryParse(value, NumberStyles.Float, NumberFormatInfo.CurrentInfo, out double result))
                {
                    if (AffinityRangeModel.ValidateRelativeTime(result))
                    {
                        Model.RelativeTime = result;
                    }
                }

                RaisePropertyChanged(() => RelativeTime);
            }
        }

        public IEnumerable<RelativePositionViewModel> AllRelativePositions { get; private set; }

        public RelativePositionViewModel SelectedRelativePosition
        {
            get
            {
                // First throws if no entry matches, so the model's position must be one of the
                // three values listed in the constructor.
                return AllRelativePositions.First(r => r.RelativePosition == Model.RelativePosition);
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(nameof(value));
                }

                if (value.RelativePosition == Model.RelativePosition)
                {
                    return;
                }

                // No PropertyChanged is raised here; the getter already derives from the model.
                Model.RelativePosition = value.RelativePosition;
            }
        }

        public IEnumerable<string> AllWindows { get; private set; }

        public string SelectedWindow
        {
            get
            {
                return Model.Window.ToString(NumberFormatInfo.CurrentInfo);
            }
            set
            {

                // For example, "10" parses to 10 and is stored if ValidateWindow accepts it, while
                // "7.5" fails the integer parse and the field reverts to the stored window.
                if (int.TryParse(value, NumberStyles.Integer, NumberFormatInfo.CurrentInfo, out int result))
                {
                    if (AffinityRangeModel.ValidateWindow(result))
                    {
                        Model.Window = result;
                    }
                }

                RaisePropertyChanged(() => SelectedWindow);
            }
        }

        public DelegateCommand ResetCommand { get; private set; }

        public DelegateCommand ApplyCommand { get; private set; }

        public int SelectedCount
        {
            get
            {
                return _selectedCount;
            }
            set
            {
                if (value == _selectedCount)
                {
                    return;
                }

                _selectedCount = value;
                // Notifies only ApplyText, because the label embeds the count; a count of 3 gives
                // "Apply range [3]". No notification is raised for SelectedCount itself.
                RaisePropertyChanged(() => ApplyText);
            }
        }

        public string ApplyText => string.Format(NumberFormatInfo.CurrentInfo, "Apply range [{0}]", SelectedCount);

        internal AffinityRangeSettingsViewModel(AffinityRangeAllSeriesSettingsModel affinityRangeAllSeriesSettingsModel, IAffinityRangeVisibleCallback affinityRangeVisibleCallback, IGxPFeature gxPFeature)
        {
            _affinityRangeAllSeriesSettingsModel = affinityRangeAllSeriesSettingsModel;
            _affinityRangeVisibleCallback = affinityRangeVisibleCallback;
            _gxPFeature = gxPFeature;
            // Runs first so Model is never null when bindings read RelativeTime,
            // SelectedRelativePosition or SelectedWindow.
            CreateDefaultModel();
            ResetCommand = new DelegateCommand(CreateDefaultModel);
            ApplyCommand = new DelegateCommand(RaiseApplyClicked);
            AllRelativePositions = new List<RelativePositionViewModel>
            {
                new RelativePositionViewModel(RelativePosition.BeforeEnd),
                new RelativePositionViewModel(RelativePosition.AfterEnd),
                new RelativePositionViewModel(RelativePosition.AfterStart)
            };

            // The Select is lazy, so the strings are produced on each enumeration, using the
            // culture current at that moment.
            AllWindows = new[] { 5, 10, 15 }.Select(w => w.ToString(NumberFormatInfo.CurrentInfo));
        }

        internal AffinityRangeModel CloneModel()
        {
            return Model.Clone();
        }

        internal void CopyModelFrom(AffinityRangeModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }

            // Stores a clone rather than the argument, then notifies all three model-backed
            // properties.
            Model = model.Clone();
            RaiseModelChanged();
        }

        private void CreateDefaultModel()
        {
            // Reset reuses this method, so resetting both restores the defaults and refreshes the
            // bindings.
            Model = new AffinityRangeModel(AffinityRangeModel.CreateDefaultEntity());
            RaiseModelChanged();
        }

        private void RaiseModelChanged()
        {
            RaisePropertyChanged(() => RelativeTime);
            RaisePropertyChanged(() => SelectedRelativePosition);
            RaisePropertyChanged(() => SelectedWindow);
        }

        private void RaiseApplyClicked()
        {
            ApplyClicked?.Invoke(this, EventArgs.Empty);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only sets the flag; repeated calls return early and no resources are released.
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
