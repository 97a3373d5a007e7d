/*
 * Adapts curve point sources to chart axes. Each concrete class picks a label provider, an axis
 * label, a unit and a point source, possibly wrapped in an adapter, and passes them to
 * TextChartAxisData. TextChartAxisData then reads each curve's value through that source and turns
 * it into a nullable double.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationChart;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table;
using Solrato.Platform20.Evaluation.PlotBusiness.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.PlotCurvePointSource;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels
{
    public class NumericColumnChartAxisData : TextChartAxisData
    {
        /// <summary>
        /// Numeric columns use the source as it is. The label provider is built with false and the
        /// current culture.
        /// </summary>
        internal NumericColumnChartAxisData(ICurvePointSource column, string label, string unit)
            : base(new EvaluationChartLabelProvider(false, CultureInfo.CurrentCulture), label, unit, column)
        {
        }
    }

    public class IntegerColumnTextChartAxisData : TextChartAxisData
    {
        /// <summary>
        /// The column is wrapped together with the full curve list in an
        /// IntegerTextToNumericCurvePointSourceAdapter. The chained constructor passes label into
        /// its second string parameter, which becomes AxisLabel.
        /// </summary>
        internal IntegerColumnTextChartAxisData(ICurvePointSource column, IList<ICurveModel> allCurves, string label, string unit)
            :this(new EvaluationChartLabelProvider(true, CultureInfo.CurrentCulture), label, unit,
                new IntegerTextToNumericCurvePointSourceAdapter(column, allCurves))
        {
        }

        private IntegerColumnTextChartAxisData(IMajorTickLabelProvider labelStyle, string allCurves, string unit, IntegerTextToNumericCurvePointSourceAdapter source)
            : base(labelStyle, allCurves, unit, source)
        {
        }
    }

    public class ValueTextChartAxisData : TextChartAxisData
    {
        /// <summary>
        /// Same shape as the integer case, but uses NoTickLabels and a
        /// TextToNumericCurvePointSourceAdapter.
        /// </summary>
        internal ValueTextChartAxisData(ICurvePointSource column, IList<ICurveModel> allCurves, string label, string unit)
            :this(new NoTickLabels(true), label, unit,
                new TextToNumericCurvePointSourceAdapter(column, allCurves))
        {
        }

        private ValueTextChartAxisData(IMajorTickLabelProvider labelStyle, string allCurves, string unit, TextToNumericCurvePointSourceAdapter source)
            : base(labelStyle, allCurves, unit, source)
        {
        }
    }

    public class DistributionChartAxisData : TextChartAxisData
    {
        /// <summary>
        /// The axis label comes from DistributionOrderViewModel.NameFor and the unit is always
        /// empty. The values come from a DistributionAsNumericCurvePointSource built over the given
        /// curves.
        /// </summary>
        internal DistributionChartAxisData(DistributionOrder distributionOrder, IEnumerable<ICurveModel> curveModels)
            : base(new EvaluationChartLabelProvider(true, CultureInfo.CurrentCulture), DistributionOrderViewModel.NameFor(distributionOrder), "", new DistributionAsNumericCurvePointSource(distributionOrder, curveModels))
        {
        }
    }
    
    public abstract class TextChartAxisData : IChartAxisData
    {
        public string AxisLabel { get; }

        public string Unit { get; }

        private readonly ICurvePointSource _source;
        public IMajorTickLabelProvider LabelProvider { get; }

        internal TextChartAxisData(IMajorTickLabelProvider labelProvider, string label, string unit, ICurvePointSource source)
        {
            _source = source;
            AxisLabel = label;
            Unit = unit;
            LabelProvider = labelProvider;
        }

        public double? ValueFor(ICurveModel curve)
        {
            var value = _source.ValueFor(curve);
            return value == null ? null : Convert.ToDouble(value, CultureInfo.CurrentCulture);
        }
    }
}
