/*
 * Builds the tooltip text for one plotted entry that stands for several curves. If the entry holds
 * a single curve, or no other curve adds injection data beyond the first curve's, the work goes to
 * a single-curve CurveTooltip built on the same injection data provider. Otherwise a
 * TooltipBuilder is filled with the shared curve information, then one injection block per curve,
 * then markers and exclusions.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePresentation;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.Chart
{
    public class PlotTooltip : ICurveTooltip
    {
        private readonly ICurveTooltipInjectionDataProvider _curveTooltipInjectionDataProvider;
        private readonly CurveTooltip _oneCurveTooltip;

        public PlotTooltip(ICurveTooltipInjectionDataProvider curveTooltipInjectionDataProvider)
        {
            _curveTooltipInjectionDataProvider = curveTooltipInjectionDataProvider;
            _oneCurveTooltip = new CurveTooltip(_curveTooltipInjectionDataProvider);
        }

        public string CreateTooltip(ICurveModel curve)
        {
            // The argument must implement IMultipleCurveModel or the cast throws
            // InvalidCastException; ToList lets the curves be counted and walked more than once.
            var curves = ((IMultipleCurveModel)curve).MultipleCurves.ToList();
            if (!curves.Any())
            {
                return string.Empty;
            }

            if (curves.Count == 1 || AreAllInjectionDataTheSame(curves))
            {
                return _oneCurveTooltip.CreateTooltip(curve);
            }

            var tb = new TooltipBuilder();
            CurveTooltip.CurveInformation(tb, curve);
            AddInjectionData(tb, curves);
            CurveTooltip.AddMarkersAndExclude(tb, curve);

            return tb.Build();
        }

        private bool AreAllInjectionDataTheSame(List<ICurveModel> curves)
        {
            // Distinct keeps first occurrences in order, so the union starts with the first
            // curve's items and matches only when no other curve contributes an item the first
            // lacks, e.g. first {A, B} with second {A} gives true, while second {C} gives {A, B,
            // C} and false.
            var injsAll = curves.SelectMany(c => _curveTooltipInjectionDataProvider.CreateTooltipDataForInjections(c)).Distinct();
            var injsFirst = _curveTooltipInjectionDataProvider.CreateTooltipDataForInjections(curves.First()).Distinct();
            return injsAll.SequenceEqual(injsFirst);
        }

        private void AddInjectionData(TooltipBuilder tb, List<ICurveModel> curves)
        {
            // Channel and flow cell lines are added only when at least two curves differ in that
            // value, so a value shared by all curves is not repeated in every block.
            var showChannels = curves.Select(c => c.FlowChannelAsString).Distinct().Count() > 1;
            var showFlowCells = curves.Select(c => c.CurveOrigin.FlowCell).Distinct().Count() > 1;
            foreach (var curve in curves)
            {
                tb.EmptyLine();

                if (showChannels)
                {
                    tb.LineWithTitle("Channel\t", curve.FlowChannelAsString.ToString(CultureInfo.CurrentCulture));
                }

                if (showFlowCells)
                {
                    tb.LineWithTitle("Flow cell\t", curve.CurveOrigin.FlowCell.ToDisplayName());
                }

                AddInjectionData(tb, curve);
            }
        }

        private void AddInjectionData(TooltipBuilder tb, ICurveModel curve)
        {
            foreach (var item in _curveTooltipInjectionDataProvider.CreateTooltipDataForInjections(curve))
            {
                tb.Line(item.AssignableInjectionType.ToDisplayString() + " inject: " + item.InjectionName);
                CurveTooltip.DataItemInfo(tb, item);
            }
        }
    }
}
