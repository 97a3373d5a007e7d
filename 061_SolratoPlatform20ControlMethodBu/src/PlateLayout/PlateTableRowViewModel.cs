/*
 * Holds the display data for one plate table row. Its position text, booking state, volume text,
 * marker color and mix flag are set by whoever creates it. The creator also fills the list of well
 * view models after construction. The positioning variant only adds a position cell for rows that
 * can be repositioned.
 */
namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.PlateLayout;

using System.Collections.Generic;
using Solrato.Platform20.Common.Positioning.Positions;
using Control.Common.Components.Microplate;
using Control.MethodBuilderPresentation.ViewModels.EnterVariablesTable.Generic;

/// <summary>
/// Represents a row in the plate layout.
/// </summary>
public class PlateTablePositioningRow8NeedleViewModel : PlateTableRow8NeedleViewModel
{
    public PositionCellViewModel PositionCellViewModel { get; }

    public PlateTablePositioningRow8NeedleViewModel(PositionCellViewModel positionCellViewModel)
    {
        PositionCellViewModel = positionCellViewModel;
    }
}
public class PlateTableRow8NeedleViewModel
{
    public string Position { get; set; }
    public bool IsBooked { get; set; }
    public int RowIndex { get; set; }
    public List<TableRowWell8NeedleViewModel> Channels { get; }

    /// <summary>
    /// These index straight into Channels, so reading one throws ArgumentOutOfRangeException unless
    /// at least that many wells have been added.
    /// </summary>
    public TableRowWell8NeedleViewModel Channel1 => Channels[0];
    public TableRowWell8NeedleViewModel Channel2 => Channels[1];
    public TableRowWell8NeedleViewModel Channel3 => Channels[2];
    public TableRowWell8NeedleViewModel Channel4 => Channels[3];
    public TableRowWell8NeedleViewModel Channel5 => Channels[4];
    public TableRowWell8NeedleViewModel Channel6 => Channels[5];
    public TableRowWell8NeedleViewModel Channel7 => Channels[6];
    public TableRowWell8NeedleViewModel Channel8 => Channels[7];
    public string Volume { get; set; }
    public VialPosition VialPosition { get; set; }
    public WellColor LeftmostPositionWellColor { get; set; }

    public bool IsMixPosition { get; set; }

    public PlateTableRow8NeedleViewModel()
    {
        Channels = new List<TableRowWell8NeedleViewModel>();
    }
}
