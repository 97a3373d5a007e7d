/*
 * Turns a list of sort orders into readable text for the plot table, one line per sort order. The
 * plot display names supply each sort source's description, so the text names the source instead
 * of showing an index.
 */
using System.Collections.Generic;
using System.Text;
using Solrato.Platform20.Evaluation.EvaluationManagement.ColumnCalculator.Models;
using Solrato.Platform20.Evaluation.PlotPresentation.Utilities;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.Table
{
    public class PlotFormulaSortOrderInfoProvider : IFormulaSortOrderInfoProvider
    {
        #region Fields
        private readonly PlotCurvePointSourceDisplayNames _displayNames;
        #endregion

        #region Construction
        /// <param name="displayNames"><see cref="PlotCurvePointSourceDisplayNames"/>.
        /// It is used to display friendly variable and response NAME:UNIT name instead of index number.</param>
        public PlotFormulaSortOrderInfoProvider(PlotCurvePointSourceDisplayNames displayNames)
        {
            _displayNames = displayNames;
        }
        #endregion

        #region Base class override

        public string GetSortOrderInfo(List<SortOrderLight> sortOrders)
        {
            var sortOrdersInfoText = new StringBuilder();

            foreach (var sortOrder in sortOrders)
            {
                // A line break goes before every entry but the first, so the text has no trailing
                // newline. For source A ascending and source B inverted, the result is "A, Asc"
                // with "B, Desc" on the next line, and an empty list gives an empty string.
                if (sortOrdersInfoText.Length > 0)
                {
                    sortOrdersInfoText.AppendLine();
                }

                sortOrdersInfoText.Append(_displayNames.FindVariableDescription(sortOrder.Source));
                sortOrdersInfoText.Append(sortOrder.Inverted ? ", Desc" : ", Asc");
            }

            return sortOrdersInfoText.ToString();
        }
        #endregion

    }
}
