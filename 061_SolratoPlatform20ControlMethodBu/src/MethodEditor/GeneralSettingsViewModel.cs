/*
 * Presents a method's general settings for editing and writes every change straight back to the
 * wrapped Method model. The constructor gathers the data collection rates offered by the included
 * active configurations, loads the running buffer through its validating setter and fills the flow
 * cell display names. Rate changes and the two edit commands are passed on to the
 * IGeneralSettingsViewModel callback. UpdateSelectedFlowCells and
 * UpdateConcentrationUnitsDisplayName only re-read the model and raise change notifications, so
 * they must be called after the model changes elsewhere. The GxP lock and unlock commands toggle
 * one model flag that both availability properties depend on.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Control.Common;
using Solrato.Platform20.Control.MethodBuilderModel;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.MethodEditor
{
    public class GeneralSettingsViewModel : ValidationBase
    {
        private readonly Method _model;
        private readonly ActiveConfigurations _activeConfigurations;
        private readonly IGeneralSettingsViewModel _callback;

        private string _runningBuffer;

        public GeneralSettingsViewModel(Method model,
            ActiveConfigurations activeConfigurations,
            IGeneralSettingsViewModel callback, bool isGxPMode, bool isGxPPublished)
        {
            IsGxPMode = isGxPMode;
            IsGxPPublished = isGxPPublished;
            _activeConfigurations = activeConfigurations;
            _callback = callback;

            _model = model;
            // Rates are made distinct before they are wrapped, so at most one view model matches a
            // given rate and the SingleOrDefault in SelectedDataCollectionRate cannot find
            // duplicates. For example, configurations offering {1, 10} and {10, 40} give the list
            // 1, 10, 40.
            DataCollectionRates = _activeConfigurations
                .Included
                .SelectMany(c => c.SystemConfiguration.Capabilities.DataCollectionRates)
                .Distinct()
                .OrderBy(r => r)
                .Select(r => new DataCollectionRateViewModel(r))
                .ToList();
            // This goes through the property setter, so the loaded value is validated and pushed
            // back into the model at construction.
            RunningBuffer = model.RunningBuffer;

            OpenFlowCellUsageEditingCommand = new DelegateCommand(OpenEditFlowCellUsage);
            OpenEditConcentrationUnitsCommand = new DelegateCommand(OpenEditConcentrationUnits);
            LockFlowCellUsageCommand = new DelegateCommand(LockFlowCellUsage);
            UnlockFlowCellUsageCommand = new DelegateCommand(UnlockFlowCellUsage);

            UpdateSelectedFlowCells();
        }

        private void UnlockFlowCellUsage()
        {
            // Both availability properties read this flag, so both are re-raised in this method
            // and in LockFlowCellUsage.
            _model.IsGxPLockedChannels = false;
            RaisePropertyChanged(() => IsGxPLockingAvailable);
            RaisePropertyChanged(() => IsGxPUnlockingAvailable);
        }

        private void LockFlowCellUsage()
        {
            _model.IsGxPLockedChannels = true;
            RaisePropertyChanged(() => IsGxPLockingAvailable);
            RaisePropertyChanged(() => IsGxPUnlockingAvailable);
        }

        public ICommand LockFlowCellUsageCommand { get; }

        public ICommand UnlockFlowCellUsageCommand { get; }

        private bool Is1SeriesMode => _activeConfigurations.ContainsInstrumentTypeFamily(InstrumentTypeFamily.Solrato1Needle);

        /// <summary>
        /// Locking is offered only when the channels are unlocked, GxP mode is on, the method is
        /// not published and a 1-needle family configuration is active.
        /// </summary>
        public bool IsGxPLockingAvailable => !_model.IsGxPLockedChannels && IsGxPMode && !IsGxPPublished && Is1SeriesMode;

        /// <summary>
        /// Unlocking ignores the published state; IsGxPUnlockEnabled covers that case separately.
        /// </summary>
        public bool IsGxPUnlockingAvailable => _model.IsGxPLockedChannels && IsGxPMode && Is1SeriesMode;

        public bool IsGxPUnlockEnabled => !IsGxPPublished;

        public static int MaxTextFieldLength => 50;

        public bool IsGxPMode { get; }

        public bool IsGxPPublished { get; }

        public ICommand OpenFlowCellUsageEditingCommand { get; }
        public ICommand OpenEditConcentrationUnitsCommand { get; }

        /// <summary>
        /// The two display-name setters raise no notification themselves; UpdateSelectedFlowCells
        /// raises it after assigning both.
        /// </summary>
        public string SelectedUseFlowCellsDisplayName { get; set; }

        public string SelectedReferenceFlowCellsDisplayName { get; set; }

        /// <summary>
        /// This is false as soon as any active configuration contains a T200 or T100 instrument.
        /// </summary>
        public bool IsUseFlowCellSupported => 
            !_activeConfigurations.ContainsInstrumentType(InstrumentType.SolratoT200) 
            && !_activeConfigurations.ContainsInstrumentType(InstrumentType.SolratoT100);

        public IList<DataCollectionRateViewModel> DataCollectionRates { get; }

        public DataCollectionRateViewModel SelectedDataCollectionRate
        {
            // This returns null when the model's rate is not among the offered rates.
            get { return DataCollectionRates.SingleOrDefault(c => c.Rate == _model.DataCollectionRate); }
            set
            {
                _model.DataCollectionRate = value.Rate;
                _callback.DataCollectionRateChanged();
            }
        }

        public string RunningBuffer
        {
            get { return _runningBuffer; }
            set
            {
                SetViewModelStringProperty(value, out _runningBuffer, () => RunningBuffer,
                    v => _model.RunningBuffer = v,
                    v => _model.VerifyRunningBuffer().Validate(v), true, false);
            }
        }

        public string ConcentrationUnitsDisplayName
        {
            get
            {
                List<ConcentrationUnit> types;

                // When a Solrato8Needle family configuration is active, Poly commands' units are
                // left out of the count.
                if (_activeConfigurations.ContainsInstrumentTypeFamily(InstrumentTypeFamily.Solrato8Needle))
                {
                    types = _model.ConcentrationUnitSettings
                        .Where(x => x.CommandType != CommandType.Poly)
                        .Select(s => s.ConcentrationUnitType)
                        .Distinct()
                        .ToList();
                }
                else
                {
                    types = _model.ConcentrationUnitSettings
                        .Select(s => s.ConcentrationUnitType)
                        .Distinct()
                        .ToList();
                }

                // For example, units A, A, B give "varies", units A, A give A's display name, and
                // no settings give "N/A".
                if (types.Count == 1)
                {
                    return new ConcentrationUnitTypeViewModel(types.First()).DisplayName;
                }
                else if (types.Count > 1)
                {
                    return "varies";
                }
                else
                {
                    return "N/A";
                }
            }
        }

        public void UpdateSelectedFlowCells()
        {
            SelectedReferenceFlowCellsDisplayName = FlowCellsViewModel.CreateDisplayName(_model.ReferenceFlowCells);
            SelectedUseFlowCellsDisplayName = FlowCellsViewModel.CreateDisplayName(_model.UseFlowCells);

            RaisePropertyChanged(() => SelectedReferenceFlowCellsDisplayName);
            RaisePropertyChanged(() => SelectedUseFlowCellsDisplayName);
        }

        public void UpdateConcentrationUnitsDisplayName()
        {
            RaisePropertyChanged(() => ConcentrationUnitsDisplayName);
        }

        private void OpenEditFlowCellUsage()
        {
            _callback.OpenEditFlowCellUsage();
        }

        private void OpenEditConcentrationUnits()
        {
            _callback.OpenEditConcentrationUnits();
        }
    }
}
