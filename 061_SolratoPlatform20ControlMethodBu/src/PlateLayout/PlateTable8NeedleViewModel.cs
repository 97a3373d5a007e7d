/*
 * Builds the plate table for an eight-needle layout. The constructor turns each vial row of the
 * rack into a row view model, trims the list to the booked span and sorts it by the method's
 * position order. Each row holds one well view model per vial, and the header properties label the
 * eight channel columns. Later calls re-sort the rows or push variable visibility down to every
 * well, and both work on the current Rows list.
 */
namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.PlateLayout;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.Positioning.Positions;
using Solrato.Platform20.Common.Positioning.RackPositions;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.Validation;
using Control.Common.Components.Microplate;
using Control.Common.GxP;
using Control.MethodBuilderModel;
using Control.MethodBuilderModel.Factories;
using Control.MethodBuilderPresentation.ViewModels.EnterVariablesTable.Columns;
using Control.MethodBuilderPresentation.ViewModels.EnterVariablesTable.Generic;

public sealed class PlateTable8NeedleViewModel : PlateTableViewModelBase
{
    private readonly MethodBuilderMethod _methodBuilderMethod;
    private readonly IDialogService _dialogService;
    private readonly bool _includePositioningControls;
    private readonly IRepositioner _repositioner;
    private readonly EnterVariablesTable.Columns.HotelViewModel _hotelViewModel;
    /// <summary>
    /// Columns per row is VialsCount divided by RowCount. For 96 vials in 8 rows that is 12, and
    /// each channel gets one letter. Any other result, such as 24 for 384 vials in 16 rows, gives
    /// each channel two letters.
    /// </summary>
    public string Channel1PlateColumns => Rack.RackDefinition.VialsCount / Rack.RackDefinition.RowCount != 12 ? "A B" : "A";
    public string Channel2PlateColumns => Rack.RackDefinition.VialsCount / Rack.RackDefinition.RowCount != 12 ? "C D" : "B";
    public string Channel3PlateColumns => Rack.RackDefinition.VialsCount / Rack.RackDefinition.RowCount != 12 ? "E F" : "C";
    public string Channel4PlateColumns => Rack.RackDefinition.VialsCount / Rack.RackDefinition.RowCount != 12 ? "G H" : "D";
    public string Channel5PlateColumns => Rack.RackDefinition.VialsCount / Rack.RackDefinition.RowCount != 12 ? "I J" : "E";
    public string Channel6PlateColumns => Rack.RackDefinition.VialsCount / Rack.RackDefinition.RowCount != 12 ? "K L" : "F";
    public string Channel7PlateColumns => Rack.RackDefinition.VialsCount / Rack.RackDefinition.RowCount != 12 ? "M N" : "G";
    public string Channel8PlateColumns => Rack.RackDefinition.VialsCount / Rack.RackDefinition.RowCount != 12 ? "O P" : "H";

    public string Channel1PlateColumnsHeader => Channel1PlateColumns + " Channel 1";
    public string Channel2PlateColumnsHeader => Channel2PlateColumns + " Channel 2";
    public string Channel3PlateColumnsHeader => Channel3PlateColumns + " Channel 3";
    public string Channel4PlateColumnsHeader => Channel4PlateColumns + " Channel 4";
    public string Channel5PlateColumnsHeader => Channel5PlateColumns + " Channel 5";
    public string Channel6PlateColumnsHeader => Channel6PlateColumns + " Channel 6";
    public string Channel7PlateColumnsHeader => Channel7PlateColumns + " Channel 7";
    public string Channel8PlateColumnsHeader => Channel8PlateColumns + " Channel 8";

    /// <summary>
    /// UpdateGridRowOrder replaces this list rather than changing it in place, which is why it has
    /// a private setter and raises a change notice.
    /// </summary>
    public List<PlateTableRow8NeedleViewModel> Rows { get; private set; }

    public PlateTable8NeedleViewModel(Method method, Rack rack, bool includePositioningControls, IRepositioner repositioner,
        EnterVariablesTable.Columns.HotelViewModel hotelViewModel,
        MethodBuilderMethod methodBuilderMethod,
        IWellColorProvider wellColorProvider,
        IDialogService dialogService)
        : base(method, rack, wellColorProvider)
    {
        _methodBuilderMethod = methodBuilderMethod;
        _dialogService = dialogService;
        _includePositioningControls = includePositioningControls;
        _repositioner = repositioner;
        _hotelViewModel = hotelViewModel;
        Rows = GenerateTableData(true);
        UpdateGridRowOrder(method.PositionSortOrder);
    }

    private List<PlateTableRow8NeedleViewModel> GenerateTableData(bool trimUnBookedCells)
    {
        var rows = GetLayoutRows(Rack).ToList();
        if (trimUnBookedCells)
        {
            // FirstOrDefault yields null when no row matches, and IndexOf of null gives -1. An
            // unbooked column therefore gets a range of -1 to -1, which keeps no rows.
            var firstBookedCol0 = rows.IndexOf(rows.FirstOrDefault(row => row.VialPosition.Column == 0 && row.IsBooked));
            var lastBookedCol0 = rows.IndexOf(rows.LastOrDefault(row => row.VialPosition.Column == 0 && row.IsBooked));

            var firstBookedCol1 = rows.IndexOf(rows.FirstOrDefault(row => row.VialPosition.Column == 1 && row.IsBooked));
            var lastBookedCol1 = rows.IndexOf(rows.LastOrDefault(row => row.VialPosition.Column == 1 && row.IsBooked));

            // Keeps every row between the first and last booked row of either column, including
            // unbooked rows in between. For example, booked column 0 rows at indices 1 and 3 keep
            // 1, 2 and 3. Because rows are sorted by column first, each range stays inside its own
            // column, so rows in columns past 1 are dropped. With nothing booked, the table is
            // empty.
            rows = firstBookedCol0 != -1 || firstBookedCol1 != -1
                ? new List<PlateTableRow8NeedleViewModel>(rows.Where((row, index) => (index >= firstBookedCol0 && index <= lastBookedCol0) || (index >= firstBookedCol1 && index <= lastBookedCol1)))
                : new List<PlateTableRow8NeedleViewModel>();
        }

        return rows;
    }

    private IEnumerable<PlateTableRow8NeedleViewModel> GetLayoutRows(Rack rack)
    {
        // Sorting by the defining vial's column and then its row puts each column's rows in one
        // contiguous run. The index ranges in GenerateTableData rely on this.
        return rack.GetVialRows(MultiNeedle.SolratoSeries8Needles).OrderBy(row => row.DefiningVial.Column).ThenBy(row => row.DefiningVial.Row).Select(CreateLayoutRow);
    }

    private PlateTableRow8NeedleViewModel CreateLayoutRow(VialRow row)
    {
        // When the method does not use channel 1, the leftmost marker is drawn white instead of in
        // the well's own color.
        var leftmostPositionWellColor = !Method.IsChannelUsed(1) ? WellColor.WhiteBrush : GetWellColor(row.DefiningVial);
        PlateTableRow8NeedleViewModel annualViewModel;
        // A row gets an editable position cell only if it is booked and positioning controls were
        // requested. The cell starts at the hotel position built from this rack's slot in the
        // hotel and the row's defining position.
        if (_includePositioningControls && row.DefiningVial.IsBooked)
        {
            var rackPositionNumber = _methodBuilderMethod.Method.Hotel.GetRackPosition(Rack);
            annualViewModel = new PlateTablePositioningRow8NeedleViewModel(new PositionCellViewModel(
                    new Control.CommandsBusiness.Framework.Parameters.SimpleParameter<InjectPosition>(default, new HotelPosition(rackPositionNumber, row.DefiningPosition), Validators.NoValidation<InjectPosition>()), _hotelViewModel,
                    _repositioner, new GxpLockFlags(), _methodBuilderMethod.Method.PositioningSettings, true, true, _dialogService))
                { Position = row.DefiningPosition.ToString(), RowIndex = row.DefiningPosition.Row, VialPosition = row.DefiningPosition, Volume = GetVolumeText(row.DefiningVial), IsBooked = row.DefiningVial.IsBooked, LeftmostPositionWellColor = leftmostPositionWellColor, IsMixPosition = row.DefiningVial.Group.GroupType == PositioningGroupType.MixWith };
        }
        else
        {
            annualViewModel = new PlateTableRow8NeedleViewModel {
                Position = row.DefiningPosition.ToString(), RowIndex = row.DefiningPosition.Row, VialPosition = row.DefiningPosition, Volume = GetVolumeText(row.DefiningVial), IsBooked = row.DefiningVial.IsBooked, LeftmostPositionWellColor = leftmostPositionWellColor, IsMixPosition = row.DefiningVial.Group.GroupType == PositioningGroupType.MixWith
                };
        }

        // Adds one well per vial in the row's order; these become Channel1 to Channel8.
        annualViewModel.Channels.AddRange(row.Vials.Select(vial => new TableRowWell8NeedleViewModel(vial)));
        return annualViewModel;
    }

    /// <summary>
    /// A row with empty content or a wash row reads "Empty", and buffer and diluent rows read
    /// "Full". Any other row shows its volume in the current culture, for example 2.5 as "2,5"
    /// under German, or nothing when the volume is zero.
    /// </summary>
    public static string GetVolumeText(Vial vial)
    {
        if (vial.VialContent is EmptyPositioningVial)
        {
            return "Empty";
        }

        switch (vial.VialContent.PositionRowType)
        {
            case PositionRowType.Wash:
            {
                return "Empty";
            }
            case PositionRowType.Buffer:
            case PositionRowType.Diluent:
            {
                return "Full";
            }
            default:
            {
                return vial.Volume != 0 ? vial.Volume.ToString(System.Globalization.CultureInfo.CurrentCulture) : string.Empty;
            }
        }
    }

    public override int RowCount => Rows.Count;
    
    /// <summary>
    /// Builds a new sorted list, so the change notice below is what lets bound views pick up the
    /// new order.
    /// </summary>
    public override void UpdateGridRowOrder(ListSortDirection positionSortOrder)
    {
        if (positionSortOrder == ListSortDirection.Ascending)
        {
            Rows = Rows.OrderBy(x => x.VialPosition).ToList();
        }
        else
        {
            Rows = Rows.OrderByDescending(x => x.VialPosition).ToList();
        }
      
        RaisePropertyChanged(() => Rows);
    }

    /// <summary>
    /// Each well rebuilds its Content from these settings; rows trimmed away are not affected.
    /// </summary>
    public override void UpdatePlateTableVariableVisibility(List<PlateTableVariableVisibility> includedData, bool isConcentrationVisible, bool isDilutionVisible)
    {
        foreach (var row in Rows)
        {
            foreach (var channel in row.Channels)
            {
                channel.UpdatePlateVariableVisibility(includedData, isConcentrationVisible, isDilutionVisible);
            }
        }
    }
}
