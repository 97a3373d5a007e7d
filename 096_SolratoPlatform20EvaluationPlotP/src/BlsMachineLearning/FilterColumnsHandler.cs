/*
 * Filters the table rows by the machine-learning columns that the provider currently reports. It
 * uses the first curve-shape column and the first classification column. Each column's selected
 * checkbox values become the data for the matching search criteria, and the rows are narrowed in
 * sequence. A row must therefore pass both filters, and a missing column leaves that dimension
 * unfiltered.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.BlsMachineLearning;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.BlsMachineLearning
{
    internal class FilterColumnsHandler
    {
        private readonly CurveShapeSearchCriteria _curveShapeSearchCriteria;
        private readonly ClassificationSearchCriteria _classificationSearchCriteria;
        private readonly IFilterColumnsProvider _filterColumnsProvider;

        internal FilterColumnsHandler(BlsMachineLearningModel model, IFilterColumnsProvider filterColumnsProvider)
        {
            _filterColumnsProvider = filterColumnsProvider;
            // Both criteria are switched on once here and are not changed again in this class.
            _curveShapeSearchCriteria = new CurveShapeSearchCriteria(model) { IsCriteriaIncluded = true };
            _classificationSearchCriteria = new ClassificationSearchCriteria(model) { IsCriteriaIncluded = true };
        }

        /// <summary>
        /// The result is a new list and does not alias AllRows. When AllRows is null, an empty list
        /// is returned even if filter columns exist.
        /// </summary>
        internal IEnumerable<PlotTableRowViewModel> UpdateFilter()
        {
            var curveShapeColumn = _filterColumnsProvider.GetMachineLearningColumns()
                .FirstOrDefault(c => c.IsCurveShapeColumn);
            var classificationColumn = _filterColumnsProvider.GetMachineLearningColumns().FirstOrDefault(c => c.IsClassificationColumn);
            
            if (_filterColumnsProvider.AllRows == null)
            {
                return new List<PlotTableRowViewModel>();
            }
            var filteredItems = _filterColumnsProvider.AllRows.ToList();
            // If the shape column has every checkbox cleared, the shape list is empty and every
            // row is removed at this step.
            if (curveShapeColumn != null)
            {
                _curveShapeSearchCriteria.CurveShapeCriteria.Data = curveShapeColumn.GetCurveShapes();
                var predicate = _curveShapeSearchCriteria.BuildExpression();
                // Compiles the expression on each call, so the current Data list is used.
                filteredItems = filteredItems.Where(predicate.Expression.Compile()).ToList();
            }
            // Runs on the already shape-filtered list. For example, 10 rows might drop to 6 after
            // the shape filter and then to 2 after this one.
            if (classificationColumn != null)
            {
                _classificationSearchCriteria.ClassificationCriteria.Data = classificationColumn.GetClassifications();
                var predicate = _classificationSearchCriteria.BuildExpression();
                filteredItems = filteredItems.Where(predicate.Expression.Compile()).ToList();
            }
            return filteredItems;
        }
    }
}
