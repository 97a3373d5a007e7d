/*
 * Shows a reagent plate with three labelled columns, A to C. Every vial in each row is taken from
 * index 0 with stride 1, rows outside the booked span are cut, and the method's sort order is
 * applied.
 */
using Solrato.Platform20.Common.Positioning.RackPositions;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.PlateLayout
{
    public class PlateTableReagentPlateB1NeedleViewModel : PlateTable1NeedleViewModelBase
    {
        public PlateTableReagentPlateB1NeedleViewModel(Solrato.Platform20.Common.MethodBuilderModel.Models.Method method, Rack rack,
            MethodBuilderModel.Factories.IWellColorProvider wellColorProvider, PlateLayoutViewModel plateLayoutViewModel)
            : base(method, rack, wellColorProvider, plateLayoutViewModel)
        {
            ColumnHeaders = new System.Collections.Generic.List<string>
            {
                "A", "B", "C"
            };
            // Only ColumnHeader1 to ColumnHeader3 can be read from the three headers set above.
            Rows = GenerateTableData(true, 0, 1);
            UpdateGridRowOrder(method.PositionSortOrder);
        }
    }
}
