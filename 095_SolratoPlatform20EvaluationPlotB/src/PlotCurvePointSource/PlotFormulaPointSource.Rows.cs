using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.PlotCurvePointSource
{
    public partial class PlotFormulaPointSource
    {
        /// <summary>
        /// Recomputes every row: all curves are put in the table's sort order (row functions read
        /// neighbours in that order) and evaluated over all curves together, or, unless all curves
        /// are used, separately within each channel or flow cell.
        /// </summary>
        private void UpdateAllRows()
        {
            _curveDependance = new Dictionary<ICurveModel, List<ICurveModel>>();
            _curveDataMapping = new Dictionary<ICurveModel, object>();
            var curves = _model.GetAllCurves().Distinct();
            _allCurves = SorterOrder == null
                ? curves.ToList()
                : curves.OrderBy(c => c, Comparer<ICurveModel>.Create((x, y) => SorterOrder.Compare(x, y))).ToList();

            if (UseAllCurves)
            {
                UpdateRows(_allCurves);
                return;
            }

            foreach (var rows in _allCurves.GroupBy(GetCalculateInsideParameter))
            {
                UpdateRows(rows.ToList());
            }
        }
    }
}
