using System;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Charts;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters;
using Solrato.Platform20.Common.JalviRo.Api.Legend;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationChart;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.ViewModels;
using Solrato.Platform20.Common.MethodBuilderModel;
using ScaleMode = Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.Models.ScaleMode;

namespace Solrato.Platform20.Evaluation.ApiDtoCreator.ExportService.Helpers
{
    /// <summary>
    /// Helper for being used together with ExportServiceManager.
    /// </summary>
    internal static class ExportServiceChartHelper
    {
        /// <summary>
        /// Reads both axes from the same chart settings; label and unit come from each axis's own
        /// Text and Unit.
        /// </summary>
        internal static void SetAxisSettings(ChartSettingsViewModel chartSettingsViewModel, Chart chart)
        {
            AxisScaleViewModel xAxis = chartSettingsViewModel.XAxis;
            AxisScaleViewModel yAxis = chartSettingsViewModel.YAxis;

            chart.DisplayProperties.XAxisSetting = CreateAxisSettingLargeChart(xAxis.Text, xAxis.Unit, xAxis);
            chart.DisplayProperties.YAxisSetting = CreateAxisSettingLargeChart(yAxis.Text, yAxis.Unit, yAxis);
        }

        /// <summary>
        /// When auto scale is on, the manual minimum and maximum are written as NaN, so a stale
        /// manual range is not exported. For example, with auto scale and Scale.Min 0.5,
        /// MinimumManual still holds NaN.
        /// </summary>
        internal static AxisSetting CreateAxisSettingLargeChart(string label, string unit, AxisScaleViewModel axisScale)
        {
            return new AxisSetting
            {
                Label = label,
                Unit = unit,
                IsMajorGridLinesShown = axisScale.IsMajorGridLinesShown,
                IsMinorGridLinesShown = axisScale.IsMinorGridLinesShown,
                IsLogarithmic = axisScale.IsLogarithmic,
                IsAutoScale = axisScale.IsAutoScale,
                AxisScaleMode = EnumHelper.MapByName<AxisScaleMode>(axisScale.ScalingMode).ToEnumData(),
                MinimumManual = DoubleBase64Factory.CreateDoubleBase64(axisScale.IsAutoScale ? double.NaN : axisScale.Scale.Min), // Compatibility for importing Curves in Insight Desktop v6.0 to v6.0.3
                MaximumManual = DoubleBase64Factory.CreateDoubleBase64(axisScale.IsAutoScale ? double.NaN : axisScale.Scale.Max), // Compatibility for importing Curves in Insight Desktop v6.0 to v6.0.3
                TickLabelFormat = AxisTickLabelFormat.Float.ToEnumData() // Used by Sensitivity
            };
        }

        /// <summary>
        /// The thumbnail range comes from CurrentMinMax(), not from a stored scale. Like the large
        /// chart, it is replaced by NaN when the scale mode is Auto.
        /// </summary>
        internal static AxisSetting CreateAxisSettingThumbnail(ThumbnailAxisSettingsViewModel thumbnailAxisSettings)
        {
            PointMinMax pointMinMax = thumbnailAxisSettings.CurrentMinMax();
            bool isAutoScale = thumbnailAxisSettings.ScaleMode == ScaleMode.Individual;
            AxisScaleMode thumbNailAxisScaleMode = GetThumbnailScaleMode(thumbnailAxisSettings.ScaleMode);

            return new AxisSetting
            {
                Label = null, // Not needed for thumbnails since label are never shown (Label.IsVisible = false in the charts)
                Unit = null, // Not needed for thumbnails since label are never shown (Label.IsVisible = false in the charts)
                IsMajorGridLinesShown = false, // Thumbnails are created without grid-lines when Action Links v1.0 were created, hence using the false value
                IsMinorGridLinesShown = false, // Thumbnails are created without grid-lines when Action Links v1.0 were created, hence using the false value
                IsLogarithmic = thumbnailAxisSettings.IsLogarithmicScale,
                IsAutoScale = isAutoScale,
                AxisScaleMode = thumbNailAxisScaleMode.ToEnumData(),
                MinimumManual = DoubleBase64Factory.CreateDoubleBase64(isAutoScale ? double.NaN : pointMinMax.MinimumValue), // Compatibility for importing Curves in Insight Desktop v6.0 to v6.0.3
                MaximumManual = DoubleBase64Factory.CreateDoubleBase64(isAutoScale ? double.NaN : pointMinMax.MaximumValue), // Compatibility for importing Curves in Insight Desktop v6.0 to v6.0.3
                TickLabelFormat = AxisTickLabelFormat.Float.ToEnumData() // Used by Sensitivity
            };
        }

        /// <summary>
        /// Each thumbnail scale mode maps to a fixed export mode. Any other value throws rather
        /// than picking a default.
        /// </summary>
        private static AxisScaleMode GetThumbnailScaleMode(ScaleMode thumbnailScaleMode)
        {
            switch (thumbnailScaleMode)
            {
                case ScaleMode.Individual:
                    return AxisScaleMode.ThumbnailsIndividual; // For thumbnails automatic means always show full curve, so the axis scale mode is canceled by IsAutoScale
                case ScaleMode.Same:
                    return AxisScaleMode.ThumbnailsSame; // For thumbnails active means always show active area
                case ScaleMode.Manual:
                    return AxisScaleMode.ThumbnailsManual; // For thumbnails manual means always show manual area
                default:
                    throw new ArgumentOutOfRangeException(nameof(thumbnailScaleMode), thumbnailScaleMode, null);
            }
        }

        /// <summary>
        /// The system caption text is always written. Its visibility flag only decides whether it
        /// is shown, so hiding the caption does not lose the text.
        /// </summary>
        internal static void SetChartCaptions(ChartCaptionModel chartCaptionModel, string chartSystemCaption, Chart chart)
        {
            chart.DisplayProperties.ChartCaption = chartSystemCaption;
            chart.DisplayProperties.IsVisibleChartCaption = chartCaptionModel.IsSystemCaptionShown;
            chart.DisplayProperties.CustomChartCaption = chartCaptionModel.CustomCaption;
            chart.DisplayProperties.IsVisibleCustomChartCaption = chartCaptionModel.IsCustomCaptionShown;
        }

        /// <summary>
        /// Calls the base overload first, then adds the thumbnail caption. This needs
        /// DisplayProperties.Thumbnail to already exist on the chart.
        /// </summary>
        internal static void SetChartCaptions(ChartCaptionModel chartCaptionModel, string chartSystemCaption, string thumbnailCaption, Chart chart)
        {
            SetChartCaptions(chartCaptionModel, chartSystemCaption, chart);
            chart.DisplayProperties.Thumbnail.Caption = thumbnailCaption;
        }

        internal static void SetLegendBox(LegendViewModel legends, Insight.Api.Current.Evaluation.DataTransferObjects.Charts.LegendBoxPlacement legendBoxPlacement, Chart chart)
        {
            chart.DisplayProperties.LegendBox = GetLegendBox(legends, legendBoxPlacement);
        }

        /// <summary>
        /// Copies one legend entry per item, in LegendItems order. The colour is stored as the
        /// colour's ToString() text.
        /// </summary>
        internal static LegendBox GetLegendBox(LegendViewModel legends, Insight.Api.Current.Evaluation.DataTransferObjects.Charts.LegendBoxPlacement legendBoxPlacement)
        {
            var legendBox = new LegendBox
            {
                Placement = legendBoxPlacement.ToEnumData(),
                Title = legends.Title
            };

            // Adds to the LegendBox's Legends collection, which must already be created by the
            // LegendBox itself.
            foreach (ILegendItem legendItem in legends.LegendItems)
            {
                var legend = new Legend
                {
                    Key = LegendItem.GetKey(legendItem),
                    Text = legendItem.Text,
                    ColorRgb = legendItem.Color.ToString(),
                };

                legendBox.Legends.Add(legend);
            }

            return legendBox;
        }
    }
}
