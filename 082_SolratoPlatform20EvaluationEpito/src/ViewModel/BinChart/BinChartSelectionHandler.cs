/*
 * Keeps the chart's connection view models keyed by id and applies clicks to them.
 * AssignConnections must run before any selection method, because those methods read the map it
 * builds. A click toggles only the clicked connection when toggle mode is on or Control is held.
 * Otherwise it selects that connection and clears all the others.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel.BinChart
{
    public class BinChartSelectionHandler
    {
        private readonly IBinChartToggleSelectionProvider _toggleSelectionProvider;
        private IReadOnlyDictionary<int, BinChartConnectionViewModel> _connectionMap;

        public BinChartSelectionHandler(IBinChartToggleSelectionProvider toggleSelectionProvider)
        {
            _toggleSelectionProvider = toggleSelectionProvider;
        }

        public void AssignConnections(IReadOnlyCollection<BinChartConnectionViewModel> connections)
        {
            // ToDictionary throws if two connections share an id. Each call replaces the previous
            // map as a whole.
            _connectionMap = connections.ToDictionary(c => c.ConnectionId, c => c);
        }

        public void SelectionChanged(int connectionId)
        {
            if (_toggleSelectionProvider.IsToggleSelection || Keyboard.Modifiers.HasFlag(ModifierKeys.Control))
            {
                var connection = _connectionMap[connectionId];

                connection.IsSelected = !connection.IsSelected;

                return;
            }

            foreach (var c in _connectionMap.Values)
            {
                c.IsSelected = Equals(c.ConnectionId, connectionId);
            }
        }

        public void DeselectAll()
        {
            foreach (var c in _connectionMap.Values)
            {
                c.IsSelected = false;
            }
        }
    }
}
