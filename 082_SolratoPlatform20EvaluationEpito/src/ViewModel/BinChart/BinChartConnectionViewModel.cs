/*
 * Represents one link between two bins of the chart: its ids, direction, weight and a tooltip
 * built once at construction. Clicking runs Command, which passes the connection id to the shared
 * BinChartSelectionHandler. The handler decides the new selection and writes it back through the
 * internal IsSelected setter. Each real change raises a property notification and triggers the
 * BinChartConnectionSelectionChanged update.
 */
using System.Globalization;
using System.Windows.Input;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.UpdateHandling;
using Solrato.Platform20.Evaluation.BinChart.Api;

namespace Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel.BinChart
{
    public class BinChartConnectionViewModel : PropertyChangedNotifier, IBinConnection
    {
        private readonly IUpdateModule _updater;
        private readonly BinChartSelectionHandler _selectionHandler;
        private bool _isSelected;

        public int ConnectionId { get; }

        public int StartId { get; }

        public int StopId { get; }

        public string ToolTip { get; }

        public ConnectionDirection Direction { get; }

        public ConnectionWeight Weight { get; }

        public bool IsSelected
        {
            get => _isSelected;
            // Only this assembly, such as the selection handler, can set this. The early return
            // stops a repeated write of the same value from notifying or triggering an update
            // again.
            internal set
            {
                if (Equals(value, _isSelected))
                {
                    return;
                }

                _isSelected = value;

                RaisePropertyChanged(() => IsSelected);

                _updater.Trigger(UpdateTriggers.BinChartConnectionSelectionChanged);
            }
        }

        public ICommand Command { get; }

        public BinChartConnectionViewModel(IUpdateModule updater, BinChartSelectionHandler selectionHandler,
            int connectionId, int startId, int stopId, ConnectionDirection direction, ConnectionWeight weight )
        {
            _updater = updater;
            _selectionHandler = selectionHandler;

            ConnectionId = connectionId;
            StartId = startId;
            StopId = stopId;
            Direction = direction;
            Weight = weight;

            // Example: start 3, stop 5, TwoWay and Strong give three lines: "Bin 3 to bin 5",
            // "Bi-directional", "Blocking".
            ToolTip = string.Format(CultureInfo.CurrentCulture, "Bin {0} to bin {1}\n{2}\n{3}", startId, stopId,
                BinChartEnumDisplayNames.GetDisplayName(Direction), BinChartEnumDisplayNames.GetDisplayName(Weight));

            Command = new DelegateCommand(UpdateSelection);
        }

        private void UpdateSelection()
        {
            _selectionHandler.SelectionChanged(ConnectionId);
        }
    }
}
