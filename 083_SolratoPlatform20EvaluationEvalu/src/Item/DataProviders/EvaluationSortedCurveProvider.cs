/*
 * Sorts a set of curves by their origin once, at construction, and then serves that fixed order.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Item.DataProviders
{
    public class EvaluationSortedCurveProvider : IEvaluationSortedCurveProvider
    {
        private readonly ICurveDataModel[] _sortedCurves;

        public EvaluationSortedCurveProvider(IEnumerable<ICurveDataModel> curves)
        {
            _sortedCurves = SortCurves(curves);
        }

        public IEnumerable<ICurveDataModel> SortedCurves => _sortedCurves;

        /// <summary>
        /// Sort keys apply in turn: run number, then cycle, flow channel, flow cell and sensorgram
        /// type, so run 1 cycle 3 comes before run 2 cycle 1. OrderBy is stable, so exact ties keep
        /// their input order, and ToArray freezes the result against later changes to the source.
        /// </summary>
        private static ICurveDataModel[] SortCurves(IEnumerable<ICurveDataModel> curves)
        {
            return curves.OrderBy(c => c.CurveOrigin.RunNumber)
                .ThenBy(c => c.CurveOrigin.CycleNumber)
                .ThenBy(c => c.CurveOrigin.FlowChannel)
                .ThenBy(c => c.CurveOrigin.FlowCell)
                .ThenBy(c => c.CurveOrigin.SensorgramType)
                .ToArray();
        }
    }
}
