/*
 * Holds one table row of well view models and exposes them through fixed per-column properties for
 * on-screen cells and printed text. CreatePlateRow fills Columns, IsBooked and RowIndex after
 * construction. Print text for a booked well is its Content, followed by its Volume when no layout
 * view model is set or the layout shows volumes.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.PlateLayout
{
    public class PlateTableRow1NeedleViewModel : Solrato.Platform20.Common.PropertyChangedSupport.PropertyChangedNotifier
    {
        /// <summary>
        /// Filled by CreatePlateRow after construction, one entry per picked vial in left-to-right
        /// order.
        /// </summary>
        public List<TableRowWell1NeedleViewModel> Columns { get; }

        public TableRowWell1NeedleViewModel CellContentColumn1 => Columns[0];
        public TableRowWell1NeedleViewModel CellContentColumn2 => Columns[1];
        /// <summary>
        /// Only columns 3 and 4 are guarded: they return null, and their print text is empty, when
        /// the row has fewer wells. The other columns index Columns directly.
        /// </summary>
        public TableRowWell1NeedleViewModel CellContentColumn3 => Columns.Count > 2 ? Columns[2] : null;
        public TableRowWell1NeedleViewModel CellContentColumn4 => Columns.Count > 3 ? Columns[3] : null;
        public TableRowWell1NeedleViewModel CellContentColumn5 => Columns[4];
        public TableRowWell1NeedleViewModel CellContentColumn6 => Columns[5];
        public TableRowWell1NeedleViewModel CellContentColumn7 => Columns[6];
        public TableRowWell1NeedleViewModel CellContentColumn8 => Columns[7];

        public string PrintContentColumn1 => GetPrintContent(Columns[0]);

        public string PrintContentColumn2 => GetPrintContent(Columns[1]);

        public string PrintContentColumn3 => Columns.Count <= 2 ? "" : GetPrintContent(Columns[2]);

        public string PrintContentColumn4 => Columns.Count <= 3 ? "" : GetPrintContent(Columns[3]);

        public string PrintContentColumn5 => GetPrintContent(Columns[4]);

        public string PrintContentColumn6 => GetPrintContent(Columns[5]);

        public string PrintContentColumn7 => GetPrintContent(Columns[6]);

        public string PrintContentColumn8 => GetPrintContent(Columns[7]);

        /// <summary>
        /// Gives a 1-based row number for display, so RowIndex 0 shows as 1.
        /// </summary>
        public int RowDisplayIndex => RowIndex + 1;

        public int RowIndex { get; set; }
        public bool IsBooked { get; set; }
        public PlateLayoutViewModel PlateLayoutViewModel { get; set; }

        public PlateTableRow1NeedleViewModel()
        {
            Columns = new List<TableRowWell1NeedleViewModel>();
        }

        /// <summary>
        /// An unbooked well prints as an empty string. For a booked well, the volume goes on a new
        /// line below the content.
        /// </summary>
        private string GetPrintContent(TableRowWell1NeedleViewModel well)
        {
            if (!well.IsBooked) return "";
            var output = well.Content;
            if (PlateLayoutViewModel == null || PlateLayoutViewModel.IsVolumeVisible)
            {
                output = output + System.Environment.NewLine + well.Volume;
            }

            return output;
        }
    }
}
