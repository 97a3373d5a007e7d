/*
 * Describes one column of the solution volume summary grid: a heading, an optional unit and a
 * numeric flag, with cell creation handed to a delegate supplied at construction. ValueFor passes
 * a row along with the column's current Heading and IsNumeric to that delegate, so changing those
 * properties later changes the cells it produces.
 */
using System;
using System.Linq.Expressions;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.Components.DynamicDataGrid;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.PlateLayout;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.ExportConcentrationTable {
    public class SolutionVolumeSummaryColumnViewModel : PropertyChangedNotifier {
        /// <summary>
        /// Called once for each requested cell. It receives the row, this column's heading and its
        /// numeric flag, and returns the grid cell.
        /// </summary>
        readonly Func<SolutionVolumeSummaryRowViewModel, string, bool, IDynamicDataGridCellViewModel> _cellCreator;
        public string Heading { get; set; }
        public bool IsNumeric { get; set; }
        public string Unit { get; set; }

        /// <summary>
        /// Chains to the full constructor with an empty unit.
        /// </summary>
        public SolutionVolumeSummaryColumnViewModel(string heading, bool isNumeric,
            Func<SolutionVolumeSummaryRowViewModel, string, bool, IDynamicDataGridCellViewModel> cellCreator) : this(heading, "", isNumeric,
            cellCreator) {
        }

        public SolutionVolumeSummaryColumnViewModel(string heading, string unit, bool isNumeric,
            Func<SolutionVolumeSummaryRowViewModel, string, bool, IDynamicDataGridCellViewModel> cellCreator) {
            _cellCreator = cellCreator;
            Heading = heading;
            IsNumeric = isNumeric;
            Unit = unit;
        }

        public IDynamicDataGridCellViewModel ValueFor(SolutionVolumeSummaryRowViewModel row) {
            return _cellCreator(row, Heading, IsNumeric);
        }

        /// <summary>
        /// Returns the heading, so a column rendered as plain text shows its title.
        /// </summary>
        public override string ToString() {
            return Heading;
        }
    }
}
