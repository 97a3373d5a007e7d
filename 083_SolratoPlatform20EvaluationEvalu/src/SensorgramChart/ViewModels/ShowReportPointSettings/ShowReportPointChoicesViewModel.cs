/*
 * Builds the list of report point display choices from the choices model, tracks which one is
 * selected, and passes the lock state through from the GxP feature. Changing the selection moves
 * IsSelected from the old choice to the new one, raises property change and then tells the adorner
 * settings callback.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.ShowReportPointSettings;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.ViewModels.ShowReportPointSettings
{
// ReSharper disable InconsistentNaming
    public class ShowReportPointChoicesViewModel:Solrato.Platform20.Common.PropertyChangedSupport.PropertyChangedNotifier
// ReSharper restore InconsistentNaming
    {
        private ShowReportPointChoiceViewModel _selectedShowReportPointsChoice;
        private System.Collections.Generic.List<ShowReportPointChoiceViewModel> _showReportPointsChoices;
        private readonly IAdornerSettingsChangedCallback _callback;
        private readonly IGxPFeature _gxPFeature;

        public bool IsLocked => _gxPFeature.IsLocked;

        public bool IsLockable => _gxPFeature.IsLockable;

        public ShowReportPointChoicesViewModel(ShowReportPointChoicesModel model, 
            IAdornerSettingsChangedCallback callback, 
            IGxPFeature gxPFeature)
        {
            _callback = callback;
            _gxPFeature = gxPFeature;
            Model = model;
        }

        private ShowReportPointChoicesModel Model { get; }

        public ShowReportPointChoiceViewModel SelectedShowReportPointsChoice
        {
            get
            {
                // Once a selection is cached it is returned as is. Otherwise the first choice
                // whose model is selected becomes the cached selection: for choices A
                // (unselected), B and C (both selected), B is returned. If none is selected, null
                // is returned and the scan runs again on the next read.
                if (_selectedShowReportPointsChoice != null)
                {
                    return _selectedShowReportPointsChoice;
                }

                foreach (var showReportPointChoiceViewModel in ShowReportPointsChoices)
                {
                    if (!showReportPointChoiceViewModel.IsSelected)
                    {
                        continue;
                    }

                    _selectedShowReportPointsChoice = showReportPointChoiceViewModel;
                    break;
                }

                return _selectedShowReportPointsChoice;
            }

            set
            {
                // Setting the current choice again returns early, so neither the change event nor
                // the callback fires.
                if (_selectedShowReportPointsChoice == value)
                {
                    return;
                }

                Solrato.Platform20.Common.Services.BusyMouseCursor.Show();
                if (value == null)
                {
                    throw new System.ArgumentNullException(nameof(value));
                }

                // The previous choice is cleared before the new one is marked, so only these two
                // model flags change.
                if (_selectedShowReportPointsChoice != null)
                {
                    _selectedShowReportPointsChoice.IsSelected = false;
                }

                _selectedShowReportPointsChoice = value;
                _selectedShowReportPointsChoice.IsSelected = true;
                // Listeners see the new selection before the callback is told that adorner
                // settings changed.
                RaisePropertyChanged(() => SelectedShowReportPointsChoice);
                _callback.AdornerSettingsChanged();
            }
        }

        public System.Collections.Generic.List<ShowReportPointChoiceViewModel> ShowReportPointsChoices
        {
            get
            {
                if (_showReportPointsChoices != null)
                {
                    return _showReportPointsChoices;
                }

                // The list is built only on first access, in the order of ReportPointModels, and
                // then reused. Later changes to that collection do not appear in it, and the same
                // instances are used for selection matching.
                _showReportPointsChoices = new System.Collections.Generic.List<ShowReportPointChoiceViewModel>();
                foreach (var model in Model.ReportPointModels)
                {
                    _showReportPointsChoices.Add(new ShowReportPointChoiceViewModel(model));
                }

                return _showReportPointsChoices;
            }
        }
    }
}
