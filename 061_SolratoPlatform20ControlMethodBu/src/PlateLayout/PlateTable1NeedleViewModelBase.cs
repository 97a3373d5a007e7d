/*
 * Turns a rack's vials into the rows and wells of a single-needle plate table. GenerateTableData
 * groups vials by row and has CreatePlateRow turn each group into a row view model, picking vials
 * at a start column and stride, colouring each well and marking the row booked if any picked vial
 * is booked. Rows can then be cut to the span between the first and last booked row. Derived
 * constructors set ColumnHeaders and Rows and then call UpdateGridRowOrder, which replaces Rows
 * with a re-sorted list. UpdatePlateTableVariableVisibility walks every well in Rows to rebuild
 * its text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.Positioning.RackPositions;
using Solrato.Platform20.Control.Common.Components.Microplate;
using Solrato.Platform20.Control.Common.Formatters;
using Solrato.Platform20.Control.MethodBuilderModel.Factories;
using Method = Solrato.Platform20.Common.MethodBuilderModel.Models.Method;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.PlateLayout
{
    public class PlateTable1NeedleViewModelBase : PlateTableViewModelBase
    {
        private readonly PlateLayoutViewModel _plateLayoutViewModel;

        /// <summary>
        /// Returns the rows of a reaction or reagent plate.
        /// </summary>
        
        public List<PlateTableRow1NeedleViewModel> Rows { get; protected set; }
        /// <summary>
        /// ColumnHeader1 to ColumnHeader8 index straight into this list, so only the first
        /// ColumnHeaders.Count of them can be read without an out-of-range exception.
        /// </summary>
        public List<string> ColumnHeaders { get; protected set; }
        public string ColumnHeader1 => ColumnHeaders[0];
        public string ColumnHeader2 => ColumnHeaders[1];
        public string ColumnHeader3 => ColumnHeaders[2];
        public string ColumnHeader4 => ColumnHeaders[3];
        public string ColumnHeader5 => ColumnHeaders[4];
        public string ColumnHeader6 => ColumnHeaders[5];
        public string ColumnHeader7 => ColumnHeaders[6];
        public string ColumnHeader8 => ColumnHeaders[7];

        public PlateTable1NeedleViewModelBase(Method method, Rack rack, IWellColorProvider wellColorProvider, PlateLayoutViewModel plateLayoutViewModel)
            : base(method, rack, wellColorProvider)
        {
            _plateLayoutViewModel = plateLayoutViewModel;
        }

        /// <summary>
        /// Rows come back sorted ascending by row index whatever order Rack.Vials is in;
        /// startColumn and deltaColumn are passed unchanged to CreatePlateRow for each row.
        /// </summary>
        protected List<PlateTableRow1NeedleViewModel> GenerateTableData(bool trimUnBookedCells, int startColumn, int deltaColumn)
        {
            var result = Rack.Vials.GroupBy(vial => vial.Row)
                .Select(row => CreatePlateRow(row, startColumn, deltaColumn))
                .OrderBy(row => row.RowIndex).ToList();


            if (trimUnBookedCells)
            {
                // With rows 0 to 7 booked only at 2 and 5, firstBooked is 2 and lastBooked is 5,
                // so rows 2 to 5 are kept, including the unbooked rows 3 and 4 between them.
                int firstBooked = result.FirstOrDefault(row => row.IsBooked)?.RowIndex ?? -1;
                int lastBooked = result.LastOrDefault(row => row.IsBooked)?.RowIndex ?? -1;

                // When no row is booked, firstBooked stays -1 and the table becomes empty rather
                // than keeping every row.
                result = firstBooked >= 0 ? new List<PlateTableRow1NeedleViewModel>(result.Where(row => row.RowIndex >= firstBooked && row.RowIndex <= lastBooked)) : new List<PlateTableRow1NeedleViewModel>();
            }


            return result;
        }

        /// <summary>
        /// Vials are picked by their position within the group, which follows their order in
        /// Rack.Vials. With startColumn 1, deltaColumn 2 and 24 vials in a row, indices 1, 3, ...,
        /// 23 give 12 wells.
        /// </summary>
        private PlateTableRow1NeedleViewModel CreatePlateRow(IGrouping<int, Vial> vialsInRow, int startColumn, int deltaColumn)
        {
            var rowData = new PlateTableRow1NeedleViewModel { PlateLayoutViewModel = _plateLayoutViewModel };
            
            bool rowIsBooked = false;

            for (int i = startColumn; i < vialsInRow.Count(); i += deltaColumn)
            {
                var vial = vialsInRow.ElementAt(i);
                WellColor wellColor;
                // A well whose channel is unused is not coloured by GetWellColor: it takes the
                // mix-position colour when its group is MixWith or EmptyMix, and white otherwise.
                if (!vial.VialContent.IsChannelUsed)
                {
                    wellColor = vial.Group.GroupType == PositioningGroupType.MixWith || vial.Group.GroupType == PositioningGroupType.EmptyMix ? WellColor.MixPositionWellColor : WellColor.WhiteBrush;
                }
                else
                {
                    wellColor = GetWellColor(vial);
                }

                rowData.Columns.Add(new TableRowWell1NeedleViewModel(vial, wellColor));

                // One booked vial among the picked ones is enough to mark the whole row booked,
                // which is what the trimming in GenerateTableData tests.
                rowIsBooked |= vial.IsBooked;
            }

            rowData.IsBooked = rowIsBooked;
            rowData.RowIndex = vialsInRow.Key;

            return rowData;
        }

        public override int RowCount => Rows.Count;

        /// <summary>
        /// A new sorted list is assigned rather than sorting in place, and the change notification
        /// below tells bindings to pick up the replacement.
        /// </summary>
        public override void UpdateGridRowOrder(ListSortDirection positionSortOrder)
        {
            if (positionSortOrder == ListSortDirection.Ascending)
            {
                Rows = Rows.OrderBy(x => x.RowIndex).ToList();
            }
            else
            {
                Rows = Rows.OrderByDescending(x => x.RowIndex).ToList();
            }

            RaisePropertyChanged(() => Rows);
        }        
        
        /// <summary>
        /// Each well rebuilds its Content from the given custom variables and the concentration and
        /// dilution flags.
        /// </summary>
        public override void UpdatePlateTableVariableVisibility(List<PlateTableVariableVisibility> includedCustomVariables, bool includeConcentration, bool includeDilution)
        {
            foreach (var row in Rows)
            {
                foreach (var tablewell in row.Columns)
                {
                    tablewell.UpdatePlateVariableVisibility(includedCustomVariables, includeConcentration,
                        includeDilution);
                }
            }
        }
    }
}
