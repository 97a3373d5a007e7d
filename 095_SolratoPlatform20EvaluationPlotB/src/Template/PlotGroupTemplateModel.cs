/*
 * Builds per-group views of a plot template and can narrow a template to a single group.
 * PlotGroupTemplateModel takes the template's boundary entry and PLA setting that match a group id
 * and copies them into get-only properties at construction. GetDistinctGroupSettings builds one
 * such view for each boundary group, deduplicated with GroupTemplateModelComparer. When the
 * template has no boundary entries, it uses the PLA setting names as the group ids instead.
 * PrepareMethod works differently: it edits the template's own lists in place and drops every
 * entry that belongs to another group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CutoffRanking;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.Template
{
    /// <summary>
    /// Every value is copied once, in the constructor, from the template and group id it is given.
    /// A template changed later does not update an existing instance.
    /// </summary>
    public class PlotGroupTemplateModel : IGroupTemplateModel
    {
        #region fields

        /// <summary>
        /// Stays null when no boundary matches the group, and is set back to null in cutoff binding
        /// level screen mode; it is read through Value.
        /// </summary>
        private readonly double? boundaryValue;

        #endregion

        #region properties

        public BoundariesMode BoundariesMode { get; }

        public string GroupId { get; }

        public BoundaryValueType BoundaryValueType { get; }

        public double? Value => boundaryValue;

        public int PercentHits { get; }

        public int SlopeSettingIndex { get; }

        public int SlowDissociationSettingIndex { get; }

        public int RLargerThanRmaxSettingIndex { get; }

        public bool IsPlaActive { get; }

        /// <summary>
        /// PlaLow and PlaHigh are rounded to one decimal with midpoints away from zero, for example
        /// 2.25 becomes 2.3. Both stay 0 when PLA is inactive or no setting matches.
        /// </summary>
        public double PlaLow { get; }

        public double PlaHigh { get; }

        #endregion

        #region ctor

        public PlotGroupTemplateModel(PlotTemplateModel templateModel, string groupId)
        {
            GroupId = groupId;
            // Only the first boundary whose GroupId equals groupId is used; any later entry with
            // the same id is ignored.
            var groupedBoundary = templateModel.BoundariesSettings.Boundaries.FirstOrDefault(b =>
                b.GroupId.Equals(groupId));
            // With no matching boundary, BoundariesMode, BoundaryValueType, PercentHits and the
            // three setting indexes keep their default values.
            if (groupedBoundary != null)
            {
                BoundariesMode = templateModel.BoundariesSettings.BoundariesMode;
                BoundaryValueType = groupedBoundary.BoundaryValueType;
                boundaryValue = groupedBoundary.Value;
                // In this mode the numeric boundary is dropped; PercentHits and the three setting
                // indexes from the shared boundaries settings are used instead.
                if (BoundariesMode == BoundariesMode.CutOffBindingLevelScreen)
                {
                    boundaryValue = null;
                    PercentHits = groupedBoundary.PercentHits;
                    SlopeSettingIndex = templateModel.BoundariesSettings.SlopeSettingIndex;
                    SlowDissociationSettingIndex = templateModel.BoundariesSettings.SlowDissociationSettingIndex;
                    RLargerThanRmaxSettingIndex = templateModel.BoundariesSettings.RLargerThanRmaxSettingIndex;
                }
            }

            IsPlaActive = false;

            // Outside Pla mode the early return leaves IsPlaActive false and both PLA limits at 0.
            if (templateModel.CurveAnalysisModel.CurveAnalysisMode != CurveAnalysisMode.Pla)
            {
                return;
            }

            IsPlaActive = true;
            // PLA settings are matched by Name, whereas boundaries are matched by GroupId.
            var groupedPlaSetting = templateModel.CurveAnalysisModel.PlaModel.SettingModels.FirstOrDefault(s =>
                s.Name.Equals(groupId));
            if (groupedPlaSetting != null)
            {
                PlaLow = Math.Round(groupedPlaSetting.LowerLimit, 1, MidpointRounding.AwayFromZero);
                PlaHigh = Math.Round(groupedPlaSetting.UpperLimit, 1, MidpointRounding.AwayFromZero);
            }
        }

        #endregion
    }

    public static class PlotMethodCreatorMapper
    {
        #region static methods

        public static IEnumerable<PlotGroupTemplateModel> GetDistinctGroupSettings(PlotTemplateModel templateModel)
        {
            if (templateModel == null)
            {
                throw new ArgumentNullException(nameof(templateModel));
            }

            var list = templateModel.BoundariesSettings.Boundaries
                .Select(b => new PlotGroupTemplateModel(templateModel, b.GroupId))
                .Distinct(new GroupTemplateModelComparer<PlotGroupTemplateModel>()).ToList();
            // The list is empty only when Boundaries is empty, because Distinct on a non-empty
            // sequence keeps at least one item.
            if (!list.Any())
            {
                list = templateModel.CurveAnalysisModel.PlaModel.SettingModels
                    .Select(g => new PlotGroupTemplateModel(templateModel, g.Name))
                    .Distinct(new GroupTemplateModelComparer<PlotGroupTemplateModel>())
                    .ToList();
            }

            return list;
        }

        /// <summary>
        /// Changes the passed template in place, so every holder of the same template object loses
        /// the other groups' boundaries and PLA settings.
        /// </summary>
        public static void PrepareMethod(PlotTemplateModel templateModel, string groupId, bool performPrediction)
        {
            if (templateModel == null)
            {
                throw new ArgumentNullException(nameof(templateModel));
            }

            // A null or empty group id leaves the template unchanged.
            if (string.IsNullOrEmpty(groupId))
            {
                return;
            }

            // remove all grouped boundaries except the one for this groupId
            templateModel.BoundariesSettings.Boundaries.RemoveAll(b => !string.Equals(b.GroupId, groupId));
            // remove all grouped pla settings except the one for this groupId
            templateModel.CurveAnalysisModel.PlaModel.SettingModels.RemoveAll(s => !string.Equals(s.Name, groupId));
        }

        #endregion
    }
}
