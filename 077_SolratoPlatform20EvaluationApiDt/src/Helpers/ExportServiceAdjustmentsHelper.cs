/*
 * Builds export settings objects from the report-point adjustment view models and table models.
 * The public methods either copy the four on/off adjustment flags or walk table rows in order. For
 * each row they copy channel, ligand and flow-cell display name, and turn the selected control
 * entries into control settings that carry a display string, a mapped control type, the solution
 * and an encoded concentration. Three private mappers convert a ReportPointControlType into the
 * positive, negative or blank control type. Each throws ArgumentOutOfRangeException for kinds its
 * role does not accept. That exception leaves the calling method, so no partial list is returned.
 * Nothing is shared between calls; every call builds new lists.
 */
using System;
using System.Collections.Generic;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.KineticsAffinity;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.Plot.AdjustmentsSettings;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment.AdjustmentForControl;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.ReportPointAdjustment.BlankSubtraction;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.ReportPointAdjustment;
using BlankSubtractionType = Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.BlankSubtractionType;
using FitType = Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.FitType;

namespace Solrato.Platform20.Evaluation.ApiDtoCreator.ExportService.Helpers
{
    public static class ExportServiceAdjustmentsHelper
    {
        /// <summary>
        /// Only the on/off state of each adjustment is exported here. The property names differ
        /// between view model and DTO, so each pair has to be kept in step by hand when a flag is
        /// added.
        /// </summary>
        public static Adjustments GetAdjustments(ReportPointAdjustmentsViewModel reportPointAdjustmentsViewModel)
        {
            return new Adjustments
            {
                IsActiveBlankSubtraction = reportPointAdjustmentsViewModel.BlankAdjustmentsActive,
                IsActiveMolecularWeightAdjustment = reportPointAdjustmentsViewModel.MwAdjustmentsActive,
                IsActiveCaptureLigandAdjustment = reportPointAdjustmentsViewModel.CaptureAdjustmentsActive,
                IsActiveAdjustmentForControls = reportPointAdjustmentsViewModel.AdjustmentForControlAdjustmentsActive,
            };
        }

        public static List<BlankSubtractionSettingsItem> GetBlankSubtractionSettings(PlotViewModel viewModel)
        {
            // Reaches through Model.ReportPointAdjustmentModel.BlankSubtractionModel, so the plot
            // view model must have its report-point adjustment model populated before this is
            // called.
            BlankSubtractionModel blankSubtractionModel = viewModel.Model.ReportPointAdjustmentModel.BlankSubtractionModel;
            List<BlankSubtractionSettingsItem> settingsItems = new List<BlankSubtractionSettingsItem>();
            // One settings item is produced per table row, in table order; an empty table yields
            // an empty list rather than null.
            foreach (BlankSubtractionTableRowModel row in blankSubtractionModel.TableModel.Items)
            {
                BlankSubtractionSettingsItem settings = new BlankSubtractionSettingsItem
                {
                    Channel = row.Channel,
                    Ligand = row.Ligand,
                    SubtractionType = EnumHelper.MapByName<BlankSubtractionType>(row.SelectedSubtractionType).ToEnumData(),
                    FlowCell = EvaluationManagement.DataModels.FlowCellTypeExtensions.ToDisplayName(row.FlowCell)
                };

                // A row with no selected blank leaves settings.Blank unassigned, so that item is
                // exported without blank control details instead of failing.
                if (row.SelectedBlank != null)
                {
                    // MapToBlankControlType throws for Sample, PositiveControl and None, so a
                    // selected blank of those kinds aborts the whole method.
                    BlankControlType blankControlType = MapToBlankControlType(row.SelectedBlank.ControlType);
                    BlankControlSettings blankControlSettings = new BlankControlSettings
                    {
                        DisplayString = row.SelectedBlank.ToString(),
                        BlankControlType = blankControlType.ToEnumData(),
                        Solution = row.SelectedBlank.Solution,
                        Concentration = DoubleBase64Factory.CreateNullableDoubleBase64(row.SelectedBlank.Concentration)
                    };
                    settings.Blank = blankControlSettings;
                }

                settingsItems.Add(settings);
            }

            return settingsItems;
        }

        public static List<AdjustmentForControlsSettings> GetAdjustmentForControlsSettings(AdjustmentForControlModel model)
        {
            List<AdjustmentForControlsSettings> controlsSettings = new List<AdjustmentForControlsSettings>();
            // Unlike the blank rows above, the positive and negative selections are dereferenced
            // without a null check, so every row must have both selected or this throws.
            foreach (AdjustmentForControlTableRowModel row in model.TableModel.Items)
            {
                // Only PositiveControl and None are accepted for the positive selection; any other
                // kind throws out of the loop.
                PositiveControlType positiveControlType = MapToPositiveControlType(row.SelectedPositiveControl.ControlType);
                PositiveControlSettings positiveControlSettings = new PositiveControlSettings
                {
                    DisplayString = row.SelectedPositiveControl.ToString(),
                    PositiveControlType = positiveControlType.ToEnumData(),
                    Solution = row.SelectedPositiveControl.Solution,
                    Concentration = DoubleBase64Factory.CreateNullableDoubleBase64(row.SelectedPositiveControl.Concentration)
                };

                // The negative selection accepts NegativeControl, Conc0 and None; a Conc0 entry is
                // exported as SampleWithZeroConcentration.
                NegativeControlType negativeControlType = MapToNegativeControlType(row.SelectedNegativeControl.ControlType);
                NegativeControlSettings negativeControlSettings = new NegativeControlSettings
                {
                    DisplayString = row.SelectedNegativeControl.ToString(),
                    NegativeControlType = negativeControlType.ToEnumData(),
                    Solution = row.SelectedNegativeControl.Solution,
                    Concentration = DoubleBase64Factory.CreateNullableDoubleBase64(row.SelectedNegativeControl.Concentration)
                };

                AdjustmentForControlsSettings settings = new AdjustmentForControlsSettings
                {
                    Channel = row.Channel,
                    Ligand = row.Ligand,
                    FlowCell = EvaluationManagement.DataModels.FlowCellTypeExtensions.ToDisplayName(row.FlowCell),

                    ReportPoint = row.SelectedReportPoint,
                    PositiveControl = positiveControlSettings,
                    PositiveControlFit = EnumHelper.MapByName<FitType>(row.SelectedPositiveFit).ToEnumData(),
                    NegativeControl = negativeControlSettings,
                    NegativeControlFit = EnumHelper.MapByName<FitType>(row.SelectedNegativeFit).ToEnumData(),
                };
                controlsSettings.Add(settings);
            }

            return controlsSettings;
        }

        /// <summary>
        /// Produces a reduced form of the same rows that GetAdjustmentForControlsSettings reads.
        /// Each entry carries the row identification, report point, positive control and positive
        /// fit, but no negative control. For example, a table with three rows gives three
        /// AdjustmentForControl entries in the same order.
        /// </summary>
        public static AdjustRMaxForLigandDecaySettings GetAdjustRMaxForLigandDecaySettings(AdjustmentForControlTableModel tableModel)
        {
            AdjustRMaxForLigandDecaySettings settings = new AdjustRMaxForLigandDecaySettings();
            List<AdjustmentForControl> adjustmentForControls = new List<AdjustmentForControl>();

            foreach (AdjustmentForControlTableRowModel row in tableModel.Items)
            {
                AdjustmentForControl adjustmentForControl = new AdjustmentForControl
                {
                    Channel = row.Channel,
                    FlowCell = EvaluationManagement.DataModels.FlowCellTypeExtensions.ToDisplayName(row.FlowCell),
                    Ligand = row.Ligand,
                    ReportPoint = row.SelectedReportPoint
                };

                // SelectedPositiveControl must be non-null, and its ControlType must be
                // PositiveControl or None, or the mapping below throws.
                ListItemControlType selectedPositiveControl = row.SelectedPositiveControl;
                adjustmentForControl.PositiveControl = new PositiveControlSettings
                {
                    DisplayString = selectedPositiveControl.ToString(),
                    PositiveControlType = MapToPositiveControlType(selectedPositiveControl.ControlType).ToEnumData(),
                    Solution = selectedPositiveControl.Solution,
                    Concentration = DoubleBase64Factory.CreateNullableDoubleBase64(selectedPositiveControl.Concentration)
                };

                adjustmentForControl.PositiveControlFit = EnumHelper.MapByName<FitType>(row.SelectedPositiveFit).ToEnumData();
                adjustmentForControls.Add(adjustmentForControl);
            }

            // The list is assigned only after every row has converted; if any row throws, no
            // settings object is returned.
            settings.AdjustmentForControls = adjustmentForControls;
            return settings;
        }

        /// <summary>
        /// The positive role accepts PositiveControl and None. Sample, NegativeControl, Blank and
        /// Conc0 throw with a message naming the positive role. A value outside these members falls
        /// to default and throws with no message.
        /// </summary>
        private static PositiveControlType MapToPositiveControlType(ReportPointControlType reportPointControlType)
        {
            switch (reportPointControlType)
            {
                case ReportPointControlType.Sample:
                    throw new ArgumentOutOfRangeException(nameof(reportPointControlType), reportPointControlType, "Value not handled for positive control selections.");
                case ReportPointControlType.PositiveControl:
                    return PositiveControlType.PositiveControl;
                case ReportPointControlType.NegativeControl:
                    throw new ArgumentOutOfRangeException(nameof(reportPointControlType), reportPointControlType, "Value not handled for positive control selections.");
                case ReportPointControlType.Blank:
                    throw new ArgumentOutOfRangeException(nameof(reportPointControlType), reportPointControlType, "Value not handled for positive control selections.");
                case ReportPointControlType.Conc0:
                    throw new ArgumentOutOfRangeException(nameof(reportPointControlType), reportPointControlType, "Value not handled for positive control selections.");
                case ReportPointControlType.None:
                    return PositiveControlType.None;
                default:
                    throw new ArgumentOutOfRangeException(nameof(reportPointControlType), reportPointControlType, null);
            }
        }

        /// <summary>
        /// The negative role accepts NegativeControl, Conc0 and None. Sample, PositiveControl and
        /// Blank throw, as does any unlisted value through default.
        /// </summary>
        private static NegativeControlType MapToNegativeControlType(ReportPointControlType reportPointControlType)
        {
            switch (reportPointControlType)
            {
                case ReportPointControlType.Sample:
                    throw new ArgumentOutOfRangeException(nameof(reportPointControlType), reportPointControlType, "Value not handled for negative control selections.");
                case ReportPointControlType.PositiveControl:
                    throw new ArgumentOutOfRangeException(nameof(reportPointControlType), reportPointControlType, "Value not handled for negative control selections.");
                case ReportPointControlType.NegativeControl:
                    return NegativeControlType.NegativeControl;
                case ReportPointControlType.Blank:
                    throw new ArgumentOutOfRangeException(nameof(reportPointControlType), reportPointControlType, "Value not handled for negative control selections.");
                case ReportPointControlType.Conc0:
                    return NegativeControlType.SampleWithZeroConcentration;
                case ReportPointControlType.None:
                    return NegativeControlType.None;
                default:
                    throw new ArgumentOutOfRangeException(nameof(reportPointControlType), reportPointControlType, null);
            }
        }

        /// <summary>
        /// The blank role accepts NegativeControl, Blank and Conc0 but rejects None. An absent
        /// blank is therefore handled by the caller's null check on SelectedBlank, not by a "none"
        /// value here.
        /// </summary>
        private static BlankControlType MapToBlankControlType(ReportPointControlType reportPointControlType)
        {
            switch (reportPointControlType)
            {
                case ReportPointControlType.Sample:
                    throw new ArgumentOutOfRangeException(nameof(reportPointControlType), reportPointControlType, "Value not handled for blank control selections.");
                case ReportPointControlType.PositiveControl:
                    throw new ArgumentOutOfRangeException(nameof(reportPointControlType), reportPointControlType, "Value not handled for blank control selections.");
                case ReportPointControlType.NegativeControl:
                    return BlankControlType.NegativeControl;
                case ReportPointControlType.Blank:
                    return BlankControlType.Blank;
                case ReportPointControlType.Conc0:
                    // A zero-concentration sample picked as the blank is exported as
                    // SampleWithZeroConcentration, the same translation the negative-control
                    // mapper uses.
                    return BlankControlType.SampleWithZeroConcentration;
                case ReportPointControlType.None:
                    throw new ArgumentOutOfRangeException(nameof(reportPointControlType), reportPointControlType, "Value not handled for blank control selections.");
                default:
                    throw new ArgumentOutOfRangeException(nameof(reportPointControlType), reportPointControlType, null);
            }
        }
    }
}
