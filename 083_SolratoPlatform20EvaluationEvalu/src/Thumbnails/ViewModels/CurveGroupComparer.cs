/*
 * Orders thumbnails for sorting by the grouping choices currently included in the grouping model,
 * or by curve origin when none are included. Both paths cast each thumbnail to
 * CurveGroupViewModel, so only curve-group thumbnails can be compared.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.ViewModels;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.ViewModels
{
    public class CurveGroupComparer : IComparer<IThumbnailViewModel>
    {
        private readonly GroupingModel _groupingModel;

        public CurveGroupComparer(GroupingModel groupingModel)
        {
            _groupingModel = groupingModel;
        }

        public int Compare(IThumbnailViewModel x, IThumbnailViewModel y)
        {
            // The included choices are checked on every call, so a change to the grouping model
            // takes effect on the next sort.
            if (!_groupingModel.IncludedGroupingChoices.Any())
            {
                return CompareNoGrouping(x, y);
            }

            // The choices act as sort keys in order. With choices [A, B], B decides only when A
            // ties, and 0 is returned when all of them tie.
            foreach (var groupingChoice in _groupingModel.IncludedGroupingChoices)
            {
                var compareValue = groupingChoice.CompareForSort(((CurveGroupViewModel) x).Group.CurveToCompare, ((CurveGroupViewModel) y).Group.CurveToCompare);
                if (compareValue != 0)
                {
                    return compareValue;
                }
            }

            return 0;
        }

        private static int CompareNoGrouping(IThumbnailViewModel x, IThumbnailViewModel y)
        {
            // A group with no curves yields a null origin.
            var firstCurveOriginOrNull = ((CurveGroupViewModel)x).Group.Curves.FirstOrDefault()?.CurveOrigin;
            var secondCurveOriginOrNull = ((CurveGroupViewModel) y).Group.Curves.FirstOrDefault()?.CurveOrigin;

            // This covers two null origins and the same origin object on both sides, and treats
            // both as equal.
            if (ReferenceEquals(firstCurveOriginOrNull, secondCurveOriginOrNull))
            {
                return 0;
            }
            // Groups without curves sort before groups that have a first curve.
            if (firstCurveOriginOrNull == null)
            {
                return -1;
            }
            if (secondCurveOriginOrNull == null)
            {
                return 1;
            }
            // For the origins, the keys are run number, then flow channel, cycle, sensorgram type
            // and flow cell, and the first difference decides.
            var runCompare = firstCurveOriginOrNull.RunNumber.CompareTo(secondCurveOriginOrNull.RunNumber);
            if (runCompare != 0)
            {
                return runCompare;
            }
            var flowChannelCompare = firstCurveOriginOrNull.FlowChannel.CompareTo(secondCurveOriginOrNull.FlowChannel);
            if (flowChannelCompare != 0)
            {
                return flowChannelCompare;
            }
            var cycleCompare = firstCurveOriginOrNull.CycleNumber.CompareTo(secondCurveOriginOrNull.CycleNumber);
            if (cycleCompare != 0)
            {
                return cycleCompare;
            }
            var sensorgramTypeCompare = firstCurveOriginOrNull.SensorgramType.CompareTo(secondCurveOriginOrNull.SensorgramType);
            if (sensorgramTypeCompare != 0)
            {
                return sensorgramTypeCompare;
            }
            var flowCellCompare = firstCurveOriginOrNull.FlowCell.CompareTo(secondCurveOriginOrNull.FlowCell);
            return flowCellCompare;
        }
    }
}
