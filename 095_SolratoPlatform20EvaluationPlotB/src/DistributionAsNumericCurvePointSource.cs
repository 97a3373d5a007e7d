/*
 * Gives each curve a numeric position from 1 to N by sorting curves by run number and then by two
 * of cycle, flow channel and flow cell, in the order the distribution order selects. The ranks are
 * computed once in the constructor and then looked up by ValueFor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models
{
    public class DistributionAsNumericCurvePointSource : ICurvePointSource
    {
        private readonly DistributionOrder _distributionOrder;
        private readonly Dictionary<ICurveModel, double> _values;

        public bool IsNumeric
        {
            get { return true; }
        }

        public ValueFormatType ValueFormatType
        {
            get { return ValueFormatType.Text; }
        }

        public DistributionAsNumericCurvePointSource(DistributionOrder distributionOrder, IEnumerable<ICurveModel> curveModels)
        {
            _distributionOrder = distributionOrder;
            _values = CreateValues(curveModels);
        }

        /// <summary>
        /// For RunChannelCycleCurve, curves with run, channel and cycle of (1,2,1), (1,1,3) and
        /// (2,1,1) sort as (1,1,3), (1,2,1), (2,1,1) and get ranks 1, 2 and 3. List.Sort is not
        /// stable, so curves with equal keys get ranks in no fixed order. A curve that appears
        /// twice makes Dictionary.Add throw.
        /// </summary>
        private Dictionary<ICurveModel, double> CreateValues(IEnumerable<ICurveModel> curveModels)
        {
            var orderList = curveModels.ToList().ConvertAll(ToTuple);
            orderList.Sort(SortTuples);
            var ret = new Dictionary<ICurveModel, double>();
            for (int i = 0; i < orderList.Count; i++)
            {
                ret.Add(orderList[i].Item1, i + 1D);
            }
            return ret;
        }

        private static int SortTuples(Tuple<ICurveModel, int, int, int> o1, Tuple<ICurveModel, int, int, int> o2)
        {
            var ret = o1.Item2.CompareTo(o2.Item2);
            if (ret != 0)
            {
                return ret;
            }
            ret = o1.Item3.CompareTo(o2.Item3);
            if (ret != 0)
            {
                return ret;
            }
            return o1.Item4.CompareTo(o2.Item4);
        }

        private Tuple<ICurveModel, int, int, int> ToTuple(ICurveModel cm)
        {
            var run = cm.CurveOrigin.RunNumber;
            var cycle = cm.CurveOrigin.CycleNumber;
            var channel = cm.CurveOrigin.FlowChannel;
            // The flow cell is cast to int so it compares like the other integer keys.
            var flowcell = (int)cm.CurveOrigin.FlowCell;
            switch (_distributionOrder)
            {
                case DistributionOrder.RunChannelCycleCurve:
                    return new Tuple<ICurveModel, int, int, int>(cm, run, channel, cycle);
                case DistributionOrder.RunCycleChannelCurve:
                    return new Tuple<ICurveModel, int, int, int>(cm, run, cycle, channel);
                case DistributionOrder.RunFlowcellCycleCurve:
                    return new Tuple<ICurveModel, int, int, int>(cm, run, flowcell, cycle);
                case DistributionOrder.RunCycleFlowcellCurve:
                    return new Tuple<ICurveModel, int, int, int>(cm, run, cycle, flowcell);
                default:
                    // An unsupported order throws from ToTuple, so construction fails.
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Unknown curves give null rather than 0, and known curves give their rank as a boxed
        /// double.
        /// </summary>
        public object ValueFor(ICurveModel curve)
        {
            double ret;
            return _values.TryGetValue(curve, out ret) ? ret : (double?) null;
        }
    }
}
