/*
 * Offers the machine learning source as a table column choice. When asked which columns to add, it
 * produces one filtered column for the source, unless the target list already has a column for it.
 * The stored display names, filter callback and selectable curves are handed to that column when
 * it is created.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.BlsMachineLearning.Table;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.BlsMachineLearning
{
    public class BlsMachineLearningColumnChoice : TableColumnChoice
    {
        private readonly BlsMachineLearningSource _source;
        private readonly ICurvePointSourceDisplayNames _displayNames;
        private readonly IFilterApplyCallback _filterApplyCallback;
        private readonly SelectableCurves _tableCurves;

        public BlsMachineLearningColumnChoice(BlsMachineLearningSource source,
            ICurvePointSourceDisplayNames displayNames, IFilterApplyCallback filterApplyCallback,
            SelectableCurves tableCurves)
            : base(source.HeaderNameAndUnit)
        {
            _displayNames = displayNames;
            _source = source;
            _filterApplyCallback = filterApplyCallback;
            _tableCurves = tableCurves;
        }

        public override IEnumerable<CurvePointSourceTableColumnViewModel> CreateColumnsToAdd(
            IList<CurvePointSourceTableColumnViewModel> targetRoots)
        {
            // Comparing point sources with Equals stops the same column from being added twice.
            // With an empty target list the check finds nothing, and one column is yielded.
            if (targetRoots.Select(r => r.PointSource).Any(c => c.Equals(_source)))
            {
                yield break;
            }
            // The method is an iterator, so this body runs only when the result is enumerated. The
            // column therefore receives the table curves' values as they are at that moment.
            var curvePointSourceTableColumnViewModel = new FilteredCurvePointSourceTableColumnViewModel(_source,
                _displayNames, _filterApplyCallback, _tableCurves.Values);

            yield return curvePointSourceTableColumnViewModel;
        }
    }
}
