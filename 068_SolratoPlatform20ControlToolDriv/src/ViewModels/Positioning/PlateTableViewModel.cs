/*
 * Builds the positioning table for one plate of one tray. It picks a one-channel or eight-channel
 * rows container, selects the method's position rows for that tray and plate, groups them by
 * position and adds one row view model per group. The plate name shown above the table comes from
 * the method's needle setup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Positioning.RackPositions;
using Solrato.Platform20.Control.MdlGeneration;

namespace Solrato.Platform20.Control.ToolDriverPresentation.ViewModels.Positioning
{
    /// <summary>
    /// View model for a run positioning table
    /// </summary>
    public class PlateTableViewModel : PropertyChangedNotifier
    {
        private readonly int _plateIndex;
        private string _plateName;

        public PlateTableRowsViewModel RowsViewModel { get; }
        
        public string PlateName { get { return _plateName; } }


        public PlateTableViewModel(MdlMethod mdlMethod, int trayIndex, int plateIndex, RackDefinition rackDefinition, List<TrayViewModel> trays, bool isSingleChannel)
        {
            if (mdlMethod == null)
            {
                throw new ArgumentNullException(nameof(mdlMethod));
            }
            _plateIndex = plateIndex;
            // _plateIndex must be assigned first because SetPlateName reads it.
            SetPlateName(mdlMethod.Needles);

            RowsViewModel = isSingleChannel ? new PlateTableRows1ChannelViewModel() : new PlateTableRows8ChannelsViewModel();
            // Groups are keyed by the whole position and sorted by position number from highest to
            // lowest, so the table lists them in that order.
            var mdlPositionRowGroups =
                mdlMethod
                .AllPositionRows()
                .Where(r => r.Position.TrayIndex == trayIndex && r.Position.RackIndex == plateIndex)
                .GroupBy(r => r.Position)
                .OrderByDescending(x => x.Key.Position);
            foreach (var mdlPositionRowGroup in mdlPositionRowGroups)
            {
                RowsViewModel.Rows.Add(new PlateTableRowViewModel(mdlPositionRowGroup.ToList(), rackDefinition, trays));
            }
        }

        private void SetPlateName(MultiNeedle needle)
        {
            // With this needle setup, index 0 is named "Plate 1" and every other index "Rack 1".
            // Other setups number from one, so index 1 gives "Plate 2".
            if (needle == MultiNeedle.SolratoSeries1Needles)
            {
                _plateName = _plateIndex == 0 ? "Plate 1" : "Rack 1";
            }
            else
            {
                _plateName = FormattableString.Invariant($"Plate {_plateIndex + 1}");
            }
        }
    }
}
