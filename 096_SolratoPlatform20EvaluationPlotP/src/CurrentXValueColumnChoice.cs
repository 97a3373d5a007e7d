/*
 * Offers the "Current x value" table column. It adds it only when no existing root column already
 * shows a current-x-value source.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table;
using Solrato.Platform20.Evaluation.PlotBusiness.Models;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels
{
    internal class CurrentXValueColumnChoice : TableColumnChoice
    {
        private readonly ICurvePointSource _currentXValueSource;

        private readonly ICurvePointSourceDisplayNames _displayNames;

        public CurrentXValueColumnChoice(ICurvePointSource currentXValueSource, ICurvePointSourceDisplayNames displayNames)
            : base("Current x value")
        {
            _currentXValueSource = currentXValueSource;
            _displayNames = displayNames;
        }

        public override IEnumerable<CurvePointSourceTableColumnViewModel> CreateColumnsToAdd(IList<CurvePointSourceTableColumnViewModel> targetRoots)
        {
            // The check is by type, so any CurrentXValueCurvePointSource blocks the add, even when
            // it is a different instance from _currentXValueSource.
            if (targetRoots.Select(r => r.PointSource)
                .Any(c => c is CurrentXValueCurvePointSource))
            {
                yield break;
            }

            // Every column made here shares the one injected source instance.
            yield return new CurvePointSourceTableColumnViewModel(_currentXValueSource, _displayNames);
        }
    }
}
