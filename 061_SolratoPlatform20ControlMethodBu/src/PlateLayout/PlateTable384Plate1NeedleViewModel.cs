/*
 * Shows one half of a 384-well plate's columns. An offset of 0 picks vial indices 0, 2, 4, ... in
 * each row and labels them A, C, E, ...; any other offset starts at that index with a stride of 2
 * and uses the labels B, D, F, ....
 */
using Solrato.Platform20.Common.Positioning.RackPositions;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.PlateLayout
{
    public class PlateTable384Plate1NeedleViewModel : PlateTable1NeedleViewModelBase
    {
        private string _platePartName;

        public override string PlateDisplayName => Rack.Name + _platePartName;

        public PlateTable384Plate1NeedleViewModel(Solrato.Platform20.Common.MethodBuilderModel.Models.Method method, Rack rack,
            MethodBuilderModel.Factories.IWellColorProvider wellColorProvider,
            PlateLayoutViewModel plateLayoutViewModel, int offset)
            : base(method, rack, wellColorProvider, plateLayoutViewModel)
        {
            // The header set only tests whether offset is zero, while the vial indices picked
            // below start at the offset itself.
            ColumnHeaders = offset != 0
                ? new System.Collections.Generic.List<string>
                {
                    "B", "D",
                    "F", "H",
                    "J", "L",
                    "N", "P"
                }
                : new System.Collections.Generic.List<string>
                {
                    "A", "C",
                    "E", "G",
                    "I", "K",
                    "M", "O"
                };

            Rows = GenerateTableData(true, offset, 2);
            // The suffix shows offset plus one, so offset 0 gives " - part 1" and offset 1 gives "
            // - part 2".
            _platePartName = string.Format(System.Globalization.CultureInfo.CurrentCulture, " - part {0}", offset + 1);
            UpdateGridRowOrder(method.PositionSortOrder);
        }
    }
}
