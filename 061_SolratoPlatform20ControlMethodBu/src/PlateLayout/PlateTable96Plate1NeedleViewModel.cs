/*
 * Shows a 96-well plate with eight labelled columns, A to H. Every vial in each row is taken from
 * index 0 with stride 1, unbooked rows at both ends are cut, and the rows follow the method's sort
 * order.
 */
using Solrato.Platform20.Common.Positioning.RackPositions;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.PlateLayout
{
    public class PlateTable96Plate1NeedleViewModel : PlateTable1NeedleViewModelBase
    {
        public PlateTable96Plate1NeedleViewModel(Solrato.Platform20.Common.MethodBuilderModel.Models.Method method, Rack rack,
            MethodBuilderModel.Factories.IWellColorProvider wellColorProvider, PlateLayoutViewModel plateLayoutViewModel)
            : base(method, rack, wellColorProvider, plateLayoutViewModel)
        {
            ColumnHeaders = new System.Collections.Generic.List<string>
            {
                "A", "B", "C", "D",
                "E", "F", "G", "H"
            };
            // A stride of 1 from index 0 takes every vial in the row, in its Rack.Vials order.
            Rows = GenerateTableData(true, 0, 1);
            UpdateGridRowOrder(method.PositionSortOrder);
        }
    }
}
