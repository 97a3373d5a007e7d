/*
 * Builds and caches the curve groups shown on a plot from the grouping choices that are included.
 * Without included choices each curve forms its own group, and with ordinary choices the base
 * groups are wrapped as plot groups. With the channel-by-channel choice, curves are grouped by
 * channel and each pair of channel groups becomes one group of matched primary and secondary
 * curves. The groups are built lazily on the first read of PlotCurveGroups. The cache is dropped
 * when the curves or the included choices change, or replaced by UpdateChannelByChannelGroups.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.AxisHandling;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models.Choices;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models.GroupingChoiceDisablingDeterminator;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models
{
    public class PlotGroupingModel : GroupingModel
    {
        /// <summary>
        /// Lazily filled cache of groups; null means it must be rebuilt on the next read.
        /// </summary>
        private IEnumerable<PlotCurveGroupModel> _plotCurveGroups;
        private readonly VariableAndResponseInjectionProvider _variableAndResponseInjectionProvider;
        private readonly IAxisSettingsModel _axisSettingsModel;
        private readonly IPlotGroupingModelCallback _plotGroupingModelCallback;

        public static PlotGroupingModel CreatePlotGrouping(GroupingEntity entity, IUserDefinedVariableProvider userDefinedVariableProvider, CurveFilterModel curveFilter,
            IEnumerable<ICurveModel> curves, VariableAndResponseInjectionProvider variableAndResponseInjectionProvider, IAxisSettingsModel axisSettingsModel, IPlotGroupingModelCallback plotGroupingModelCallback)
        {
            var injectionDeterminator = new InjectionGroupingChoiceDisablingDeterminator();
            var newPlotGrouping = new PlotGroupingModel(entity, userDefinedVariableProvider, curveFilter, curves, variableAndResponseInjectionProvider, injectionDeterminator, axisSettingsModel, plotGroupingModelCallback);

            // Group selection is set only after the constructor has finished, so the provider, the
            // axis settings and the callback are already stored.
            newPlotGrouping.SetGroupSelection();
            return newPlotGrouping;
        }

        private PlotGroupingModel(GroupingEntity entity, IUserDefinedVariableProvider userDefinedVariableProvider, CurveFilterModel curveFilter,
            IEnumerable<ICurveModel> curves, VariableAndResponseInjectionProvider variableAndResponseInjectionProvider, IInjectionGroupingChoiceDisablingDeterminator injectionGroupingChoiceDisablingDeterminator, IAxisSettingsModel axisSettingsModel, IPlotGroupingModelCallback plotGroupingModelCallback)
            : base(entity, userDefinedVariableProvider, curveFilter, curves, variableAndResponseInjectionProvider.VariableAndResponseInjections, injectionGroupingChoiceDisablingDeterminator)
        {
            _variableAndResponseInjectionProvider = variableAndResponseInjectionProvider;
            _axisSettingsModel = axisSettingsModel;
            _plotGroupingModelCallback = plotGroupingModelCallback;
        }

        public override IEnumerable<CurveGroupModel> CurveGroups => PlotCurveGroups;

        /// <summary>
        /// ToList fixes the groups once, so repeated enumeration does not create new
        /// PlotCurveGroupModel instances and their plot curves.
        /// </summary>
        public IEnumerable<PlotCurveGroupModel> PlotCurveGroups => _plotCurveGroups ?? (_plotCurveGroups = CreatePlotCurveGroups().ToList());

        public override void SetCurves(IEnumerable<ICurveModel> newCurves)
        {
            base.SetCurves(newCurves);
            // Clears the cache after the base has taken the new curves, so the next read groups
            // the new curves.
            _plotCurveGroups = null;
        }

        protected override GroupingChoiceModel CreateGroupingChoice(GroupingChoiceEntity entity)
        {
            // Channel-by-channel entities get the plot-specific choice model; every other type
            // falls back to the base.
            if (entity.GroupingChoiceType == GroupingChoiceType.ChannelByChannelGroupingChoice)
                return new ChByChGroupingChoiceModel(entity, this);

            return base.CreateGroupingChoice(entity);
        }

        private PlotCurveGroupModel SinglePlotCurveGroup(ICurveModel curve)
        {
            // A lone curve is paired with itself, so its group holds one plot curve with that
            // curve on both sides.
            var groupName = CurveIdentifierStringProvider.SemicolonCurveInfo(curve);
            return CreateGroup(groupName, new List<ICurveModel> {curve}, new List<ICurveModel> {curve});
        }

        private PlotCurveGroupModel CreateGroup(string groupName, List<ICurveModel> primaryCurves, List<ICurveModel> secondaryCurves)
        {
            return new PlotCurveGroupModel(new CurveGroupEntity(groupName, groupName), primaryCurves, secondaryCurves, _variableAndResponseInjectionProvider);
        }

        protected IEnumerable<PlotCurveGroupModel> CreatePlotCurveGroups()
        {
            // With no curves yet, the result is an empty set of groups rather than a failure.
            if (Curves == null)
                return Enumerable.Empty<PlotCurveGroupModel>();

            if (!IncludedGroupingChoices.Any())
                return Curves.Select(SinglePlotCurveGroup);

            var newCurveGroups = CreateCurveGroups();

            // Ordinary grouping keeps each base group's entity and curves with no secondary list,
            // so its plot curves get a null second curve.
            if (!IsChByChGroupingMode)
                return newCurveGroups.Select(gm => new PlotCurveGroupModel(gm.Entity, gm.Curves.ToList(), null, _variableAndResponseInjectionProvider));

            return CreateChannelByChannelGroups();
        }

        private bool IsChByChGroupingMode => IncludedGroupingChoices.Any(gc => gc.ChoiceType == GroupingChoiceType.ChannelByChannelGroupingChoice);

        public void UpdateChannelByChannelGroups()
        {
            // Outside channel-by-channel mode the cache is left untouched.
            if (!IsChByChGroupingMode)
                return;

            _plotCurveGroups = CreateChannelByChannelGroups();
        }

        private IEnumerable<PlotCurveGroupModel> CreateChannelByChannelGroups()
        {
            // Matching looks up injections at the selected report point, so without one no groups
            // are built.
            if (_axisSettingsModel.SelectedReportPoint == null)
                return new List<PlotCurveGroupModel>();

            var channelGroupingChoice = new ChannelGroupingChoiceModel(new GroupingChoiceEntity(true, GroupingChoiceType.ChannelByChannelGroupingChoice), this);
            // Curves are split by the key of a channel grouping choice, giving one group per key.
            var curveGroups = Curves.GroupBy(channelGroupingChoice.GetGroupingKey).Select(KeyCurveGroup).ToList();

            var newPlotGroups = new List<PlotCurveGroupModel>();
            // Each unordered pair of groups is visited once and no group is paired with itself;
            // with 3 groups the pairs are (0,1), (0,2) and (1,2).
            for (var r = 0; r < curveGroups.Count; r++)
            for (var c = r + 1; c < curveGroups.Count; c++)
            {
                var primaryCurveGroup = curveGroups[r].Curves.ToList();
                var secondaryCurveGroup = curveGroups[c].Curves.ToList();

                var primaryCurves = new List<ICurveModel>();
                var secondaryCurves = new List<ICurveModel>();
                // Every curve of the first group is tried against every curve of the second. Both
                // lists grow together, so they stay the same length, and a curve that matches
                // several partners is added several times.
                foreach (var firstCurve in primaryCurveGroup)
                {
                    foreach (var secondCurve in secondaryCurveGroup)
                    {
                        // Only curves from the same cycle are compared.
                        if (firstCurve.CurveOrigin.CycleNumber != secondCurve.CurveOrigin.CycleNumber)
                            continue;
                        var firstInjection = firstCurve.ReportPoints.GetInjection(_axisSettingsModel.SelectedReportPoint);
                        var secondInjection = secondCurve.ReportPoints.GetInjection(_axisSettingsModel.SelectedReportPoint);
                        if (firstInjection != null && secondInjection != null)
                        {
                            var pattern = _axisSettingsModel.SelectedReportPoint.NamedSubInjection;
                            var firstSolution = firstInjection.SolutionFromTypePattern(pattern);
                            var secondSolution = secondInjection.SolutionFromTypePattern(pattern);
                            // Curves match when both have an injection at the selected report
                            // point and the solutions picked by its named sub-injection pattern
                            // are equal.
                            if (firstSolution != null && secondSolution != null && firstSolution.Equals(secondSolution))
                            {
                                primaryCurves.Add(firstCurve);
                                secondaryCurves.Add(secondCurve);
                            }
                        }
                    }
                }

                // A pair of groups with no matched curves yields no plot group.
                if (primaryCurves.Count > 0 && secondaryCurves.Count > 0)
                {
                    // The group name joins the channel strings of the first matched primary curve
                    // and the first matched secondary curve with a semicolon.
                    newPlotGroups.Add(
                        CreateGroup(
                            primaryCurves.First().FlowChannelAsString.ToString(CultureInfo.InvariantCulture) + ";" + secondaryCurves.First().FlowChannelAsString.ToString(CultureInfo.InvariantCulture),
                            primaryCurves,
                            secondaryCurves));
                }
            }

            return newPlotGroups;
        }

        public override void IncludedChanged()
        {
            // Clearing first means anything the base or the callback reads through CurveGroups is
            // rebuilt from the new included choices, not from the old cache.
            _plotCurveGroups = null;
            base.IncludedChanged();
            _plotGroupingModelCallback.IncludedChanged();
        }
    }
}
