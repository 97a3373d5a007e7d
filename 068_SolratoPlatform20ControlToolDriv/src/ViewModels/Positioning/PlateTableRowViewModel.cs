/*
 * Builds one display row of the run positioning table from a group of method position rows that
 * share a rack position. The constructor sums the group's volumes, reads each channel's solution
 * from the first row, and creates a position-selection popup over the given trays, which the
 * select command opens.
 */
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Positioning.RackPositions;
using Solrato.Platform20.Control.MdlGeneration;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Globalization;

namespace Solrato.Platform20.Control.ToolDriverPresentation.ViewModels.Positioning
{
    /// <summary>
    /// View model for a run positioning table row
    /// </summary>
    public class PlateTableRowViewModel : PropertyChangedNotifier
    {
        public object Position { get; set; }
        public string Channel1 { get; set; }
        public string Channel2 { get; set; }
        public string Channel3 { get; set; }
        public string Channel4 { get; set; }
        public string Channel5 { get; set; }
        public string Channel6 { get; set; }
        public string Channel7 { get; set; }
        public string Channel8 { get; set; }
        public string Volume { get; set; }

        public SelectPositionViewModel SelectPositionViewModel {get;}
        public int NumberOfChannels { get; }

        public PlateTableRowViewModel(List<MdlPositionRow> positionRows, RackDefinition rackDefinition, List<TrayViewModel> trays)
        {
            if (rackDefinition == null)
            {
                throw new System.ArgumentNullException(nameof(rackDefinition));
            }
            // The rack is built from the definition only to look up the vial at the group's
            // position, whose MinVolume is added to the total below.
            var rack = new Rack(rackDefinition);
            var position = rack.GetVial(positionRows.First().Position.Position);
            // Volumes of every row in the group are summed. A positive total is shown with the
            // vial's minimum volume added: rows of 20 and 30 with MinVolume 10 give "60". A total
            // of zero or less shows "0".
            var volume = positionRows.Select(r => r.Volume).Aggregate(0, (a, b) => (a + b));
            Volume = volume > 0 ? (position.MinVolume + volume).ToString(CultureInfo.InvariantCulture) : "0";

            var firstRow = positionRows.First();
            if (firstRow == null) return;
            Position = $"{firstRow.Position.Position}";
            Channel1 = firstRow.Positions.First(x => x.FlowCellNumber == 1).Solution;
            NumberOfChannels = firstRow.Positions.Count;
            // Channels 2 to 8 are filled only when the row has exactly eight positions; otherwise
            // they stay null. Each lookup throws if no position has that flow cell number.
            if (NumberOfChannels == 8)
            {
                Channel2 = firstRow.Positions.First(x => x.FlowCellNumber == 2).Solution;
                Channel3 = firstRow.Positions.First(x => x.FlowCellNumber == 3).Solution;
                Channel4 = firstRow.Positions.First(x => x.FlowCellNumber == 4).Solution;
                Channel5 = firstRow.Positions.First(x => x.FlowCellNumber == 5).Solution;
                Channel6 = firstRow.Positions.First(x => x.FlowCellNumber == 6).Solution;
                Channel7 = firstRow.Positions.First(x => x.FlowCellNumber == 7).Solution;
                Channel8 = firstRow.Positions.First(x => x.FlowCellNumber == 8).Solution;
            }

            SelectPositionViewModel = new SelectPositionViewModel(trays);
        }

        public ICommand SelectPositionCommand => new DelegateCommand(() => SelectPositionViewModel.IsOpen = true);
    }

}
