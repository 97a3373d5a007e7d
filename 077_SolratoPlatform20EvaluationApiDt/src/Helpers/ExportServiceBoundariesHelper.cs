/*
 * Turns a boundaries settings view model, plus the business BoundariesSettings for ranking, into
 * export DTOs. The output is the boundaries mode, one list per cut-off table (control-based,
 * binding-level screen, manual) and a ranking made of column headers and per-group level rows.
 * Each public method stands alone, keeps no state and may be called in any order. A missing table
 * or an unused ranking becomes null rather than an empty list. Numeric values are wrapped through
 * DoubleBase64Factory's nullable factory, so a missing number stays distinguishable from a present
 * one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.Plot.BoundarySettings;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.PlotBusiness.Models;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CutoffRanking;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CutoffRanking.GroupBoundaries;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CutoffRanking;
using BoundariesMode = Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.Plot.BoundarySettings.BoundariesMode;
using Ranking = Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.Plot.BoundarySettings.Ranking;

namespace Solrato.Platform20.Evaluation.ApiDtoCreator.ExportService.Helpers
{
    /// <summary>
    ///     Helper class for mapping between MethodBuilder and ExportService, boundaries settings.
    /// </summary>
	public static class ExportServiceBoundariesHelper
    {
        /// <summary>
        /// Only the mode goes into Boundaries; the cut-off tables and ranking come from the other
        /// public methods. An unmapped mode throws ArgumentOutOfRangeException from
        /// MapBoundariesMode.
        /// </summary>
        public static Boundaries GetBoundaries(BoundariesSettingsViewModel boundariesSettingsViewModel)
        {
            return new Boundaries
            {
                BoundariesMode = MapBoundariesMode(boundariesSettingsViewModel.BoundariesMode).ToEnumData()
            };
        }

        /// <summary>
        /// Maps each view-model mode to the export enum by hand, so a mode added on one side only
        /// ends in the default branch. 
        /// </summary>
        private static BoundariesMode MapBoundariesMode(Platform20.Evaluation.PlotBusiness.Models.CutoffRanking.BoundariesMode boundariesMode)
        {
            // The two enums name their members differently (for example CutOffManual becomes
            // ManualCutOff), so each pairing is written out rather than matched by name.
            switch (boundariesMode)
            {
                case Platform20.Evaluation.PlotBusiness.Models.CutoffRanking.BoundariesMode.CutOffControlBased:
                    return BoundariesMode.ControlBasedCutOff;
                case Platform20.Evaluation.PlotBusiness.Models.CutoffRanking.BoundariesMode.CutOffBindingLevelScreen:
                    return BoundariesMode.BindingLevelScreenCutOff;
                case Platform20.Evaluation.PlotBusiness.Models.CutoffRanking.BoundariesMode.CutOffManual:
                    return BoundariesMode.ManualCutOff;
                case Platform20.Evaluation.PlotBusiness.Models.CutoffRanking.BoundariesMode.Ranking:
                    return BoundariesMode.Ranking;
                case Platform20.Evaluation.PlotBusiness.Models.CutoffRanking.BoundariesMode.None:
                    return BoundariesMode.None;
                default:
                    // Passing the offending value into the exception lets the log show which mode
                    // had no counterpart.
                    throw new ArgumentOutOfRangeException(nameof(boundariesMode), boundariesMode, null);
            }
        }

        public static List<ControlBasedCutOffSettings> GetControlBasedCutOffSettings(BoundariesSettingsViewModel boundariesSettingsViewModel)
        {
            // A null table gives null, while an empty table gives an empty list, so the receiver
            // can tell "no table" from "table without rows".
            if (boundariesSettingsViewModel.ControlBasedCutOffTable == null)
            {
                return null;
            }

            var controlBasedCutOffSettings = new List<ControlBasedCutOffSettings>();
            foreach (ControlBasedCutOff controlBasedCutOff in boundariesSettingsViewModel.ControlBasedCutOffTable)
            {
                // StandardDeviation is exported under NoOfSD; Response and StandardDeviation are
                // wrapped as nullable, so an unset value stays unset instead of becoming zero.
                var controlBasedCutOffSetting = new ControlBasedCutOffSettings
                {
                    GroupKey = controlBasedCutOff.GroupName,
                    Response = DoubleBase64Factory.CreateNullableDoubleBase64(controlBasedCutOff.Response),
                    NoOfSD = DoubleBase64Factory.CreateNullableDoubleBase64(controlBasedCutOff.StandardDeviation),
                    Control = controlBasedCutOff.SelectedControl
                };
                // Rows keep the table's enumeration order, one DTO per row, duplicates included.
                controlBasedCutOffSettings.Add(controlBasedCutOffSetting);
            }

            return controlBasedCutOffSettings;
        }

        public static List<BindingLevelScreenCutOffSettings> GetBindingLevelScreenCutOffSettings(BoundariesSettingsViewModel boundariesSettingsViewModel)
        {
            // Same null-versus-empty rule as the control-based table.
            if (boundariesSettingsViewModel.BindingLevelScreenCutOffTable == null)
            {
                return null;
            }

            var bindingLevelScreenCutOffSettings = new List<BindingLevelScreenCutOffSettings>();
            foreach (BindingLevelCutOff bindingLevelCutOff in boundariesSettingsViewModel.BindingLevelScreenCutOffTable)
            {
                // BindingLevel is exported as PercentageAbove. The percentage without binding
                // behavior is copied as is, without the Base64 wrapping used for the other
                // numbers.
                var bindingLevelScreenCutOffSetting = new BindingLevelScreenCutOffSettings
                {
                    GroupKey = bindingLevelCutOff.GroupName,
                    Response = DoubleBase64Factory.CreateNullableDoubleBase64(bindingLevelCutOff.Response),
                    PercentageAbove = DoubleBase64Factory.CreateNullableDoubleBase64(bindingLevelCutOff.BindingLevel),
                    PercentageAboveWithoutBindingBehavior = bindingLevelCutOff.DisplayedPercentWithoutBindingBehaviorMarkerAboveCutOff,
                };
                bindingLevelScreenCutOffSettings.Add(bindingLevelScreenCutOffSetting);
            }

            return bindingLevelScreenCutOffSettings;
        }

        public static List<ManualCutOffSettings> GetManualCutOffSettings(BoundariesSettingsViewModel boundariesSettingsViewModel)
        {
            // Same null-versus-empty rule; manual rows carry only a group key and a response.
            if (boundariesSettingsViewModel.ManualCutOffTable == null)
            {
                return null;
            }

            var manualCutOffSettings = new List<ManualCutOffSettings>();
            foreach (ManualCutOff manualCutOff in boundariesSettingsViewModel.ManualCutOffTable)
            {
                var manualCutOffSetting = new ManualCutOffSettings
                {
                    GroupKey = manualCutOff.GroupName,
                    Response = DoubleBase64Factory.CreateNullableDoubleBase64(manualCutOff.Response),
                };
                manualCutOffSettings.Add(manualCutOffSetting);
            }

            return manualCutOffSettings;
        }

        /// <summary>
        /// Headers come from the view model and rows from the business settings, each built
        /// independently. Either may be null on its own; for example, with ranking unused but a
        /// ranking view model present, the result has columns and null rows.
        /// </summary>
        public static Ranking GetRanking(BoundariesSettingsViewModel boundariesSettingsViewModel,
            BoundariesSettings boundariesSettings)
        {
            List<RankingColumn> headers = GetRankingHeaders(boundariesSettingsViewModel);
            List<RankingSettings> rankingSettings = GetRankingSettings(boundariesSettings);

            // Null is returned only when both parts are missing.
            if (headers == null && rankingSettings == null)
            {
                return null;
            }

            var ranking = new Ranking { RankingLevelColumns = headers, RankingSettingRows = rankingSettings };
            return ranking;
        }

        private static List<RankingColumn> GetRankingHeaders(BoundariesSettingsViewModel boundariesSettingsViewModel)
        {
            // A null view model or ranking view model yields null, which lets GetRanking fall back
            // to the rows alone.
            if (boundariesSettingsViewModel == null || boundariesSettingsViewModel.RankingViewModel == null)
            {
                return null;
            }

            var rankingColumns = new List<RankingColumn>();
            
            // Except first column name as RankingTool don't change name for first column.
            foreach (IRankingTableColumn item in boundariesSettingsViewModel.RankingViewModel.Columns.Skip(1))
            {
                // Only column names are kept; for columns A, B, C the headers are B, C.
                rankingColumns.Add(new RankingColumn { ColumnName = item.Name });
            }

            return rankingColumns;
        }

        private static List<RankingSettings> GetRankingSettings(BoundariesSettings boundariesSettings)
        {
            // Ranking not in use gives null for the rows, regardless of how many groups exist.
            if (!boundariesSettings.IsRankingUsed)
            {
                return null;
            }

            var rankingSettings = new List<RankingSettings>();

            // One row per group, in the order Groups enumerates them.
            foreach (CurveGroupModel group in boundariesSettings.Groups)
            {
                List<NullableDoubleBase64> rankingLevels = new List<NullableDoubleBase64>();
                // The ranking key of each pair is dropped, so a level is identified only by its
                // position in RankingLevels, in the order Rankings(group) yields the pairs.
                foreach (KeyValuePair<Platform20.Evaluation.PlotBusiness.Models.CutoffRanking.Ranking, IGroupBoundary> rankingValuePair in boundariesSettings.Rankings(group))
                {
                    // A null Response becomes an empty nullable entry, so the list position still
                    // holds.
                    NullableDoubleBase64 level = DoubleBase64Factory.CreateNullableDoubleBase64(rankingValuePair.Value.Response);
                    rankingLevels.Add(level);
                }

                var setting = new RankingSettings { GroupKey = group.GroupKey, RankingLevels = rankingLevels };
                rankingSettings.Add(setting);
            }

            return rankingSettings;
        }
    }
}
