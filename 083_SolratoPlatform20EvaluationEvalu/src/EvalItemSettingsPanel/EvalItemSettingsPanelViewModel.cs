/*
 * Holds the state that an evaluation item's settings panel binds to: a curve filter, a dashboard
 * and a list of setting items, all passed to the constructor, plus four flags that raise change
 * notifications. The expanded flag is not kept in a field. It is read from and written to the
 * injected GUI state object, so its value lasts as long as that object and is shared with anything
 * else that holds it. The other three flags are plain fields that default to true, and the
 * dashboard flag is seeded from the constructor.
 */
using System.Collections.Generic;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.Components.DashboardView;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.GuiState;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.EvalItemSettingsPanel
{
    public class EvalItemSettingsPanelViewModel : PropertyChangedNotifier
    {
        private readonly IEvalItemSettingsPanelGuiState _guiState;
        private bool _isSettingsPartEnabled = true;
        private bool _isEnabled = true;
        private bool _isDashboardAvailable = true;

        public CurveFilterViewModel CurveFilterViewModel { get; }
        public DashboardViewModel DashboardViewModel { get; }
        public List<ISettingsPanelItemViewModel> SettingItemViewModels { get; }

        /// <summary>
        /// Reads and writes the GUI state directly; the early return stops an unchanged value from
        /// raising a notification.
        /// </summary>
        public bool IsExpanded
        {
            get => _guiState.IsSettingsVisible;
            set
            {
                if (_guiState.IsSettingsVisible == value)
                {
                    return;
                }

                _guiState.IsSettingsVisible = value;
                RaisePropertyChanged(() => IsExpanded);
            }
        }

        public bool IsSettingsPartEnabled
        {
            get => _isSettingsPartEnabled;
            set
            {
                if (_isSettingsPartEnabled == value)
                {
                    return;
                }

                _isSettingsPartEnabled = value;
                RaisePropertyChanged(() => IsSettingsPartEnabled);
            }
        }

        public bool IsEnabled
        {
            get => _isEnabled;
            set
            {
                if (_isEnabled == value)
                {
                    return;
                }

                _isEnabled = value;
                RaisePropertyChanged(() => IsEnabled);
            }
        }

        public bool IsDashboardAvailable
        {
            get => _isDashboardAvailable;
            set
            {
                if (_isDashboardAvailable == value)
                {
                    return;
                }

                _isDashboardAvailable = value;
                RaisePropertyChanged(() => IsDashboardAvailable);
            }
        }

        /// <summary>
        /// The dashboard flag is written to the field, so no change is raised during construction;
        /// the list reference is stored as given, not copied.
        /// </summary>
        public EvalItemSettingsPanelViewModel(
            CurveFilterViewModel curveFilterViewModel,
            DashboardViewModel dashboardViewModel,
            List<ISettingsPanelItemViewModel> settingItemViewModels,
            IEvalItemSettingsPanelGuiState guiState,
            bool isDashboardAvailable)
        {
            _guiState = guiState;
            _isDashboardAvailable = isDashboardAvailable;
            CurveFilterViewModel = curveFilterViewModel;
            DashboardViewModel = dashboardViewModel;
            SettingItemViewModels = settingItemViewModels;
        }
    }
}
