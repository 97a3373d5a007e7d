/*
 * Builds the API data-grouping settings for four evaluation areas: epitope binning, kinetics and
 * affinity, plot and sensorgram. Each public GetDataGrouping overload translates its business
 * grouping mode through the private MapDataGroupingEnum overload for the same area and wraps the
 * result with EnumDataConverter. The compiler picks the overload from the enum type passed in.
 * Every map is a closed switch that throws ArgumentOutOfRangeException on an unlisted value. The
 * plot and sensorgram overloads also take a display string, used only in Custom mode to name the
 * custom grouping.
 */
using System;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.EpitopeBinning;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.KineticsAffinity;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.Plot;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.Sensorgram;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;
using Solrato.Platform20.Evaluation.PlotBusiness.Models;
using Solrato.Platform20.Evaluation.SensorgramBusiness.Models;
using DataTransferObjects = Solrato.Insight.Api.Current.Evaluation.DataTransferObjects;

namespace Solrato.Platform20.Evaluation.ApiDtoCreator.ExportService.Helpers
{
    public static class ExportServiceDataGroupingHelper
    {
        /// <summary>
        /// Only the mode is exported for epitope binning; there is no custom grouping text.
        /// </summary>
        public static EpitopeBinningDataGrouping GetDataGrouping(EpitopeBinningBusiness.Models.EpitopeBinningCurveGroupingMode epitopeBinningCurveGroupingMode)
        {
            return new EpitopeBinningDataGrouping()
            {
                DataGroupingMode = EnumDataConverter.ToEnumData(MapDataGroupingEnum(epitopeBinningCurveGroupingMode))
            };
        }

        /// <summary>
        /// AllCurves is renamed AllTogether on the API side, while Default keeps its name.
        /// </summary>
        private static DataTransferObjects.Settings.EpitopeBinning.EpitopeBinningCurveGroupingMode MapDataGroupingEnum(EpitopeBinningBusiness.Models.EpitopeBinningCurveGroupingMode epitopeBinningCurveGroupingMode)
        {
            switch (epitopeBinningCurveGroupingMode)
            {
                case EpitopeBinningBusiness.Models.EpitopeBinningCurveGroupingMode.Default:
                    return DataTransferObjects.Settings.EpitopeBinning.EpitopeBinningCurveGroupingMode.Default;
                case EpitopeBinningBusiness.Models.EpitopeBinningCurveGroupingMode.AllCurves:
                    return DataTransferObjects.Settings.EpitopeBinning.EpitopeBinningCurveGroupingMode.AllTogether;
                default:
                    throw new ArgumentOutOfRangeException(nameof(epitopeBinningCurveGroupingMode), epitopeBinningCurveGroupingMode, null);
            }
        }

        /// <summary>
        /// Kinetics grouping likewise exports only the mode, with no display string to process.
        /// </summary>
        public static KineticsAffinityDataGrouping GetDataGrouping(KineticsAffinityBusiness.Settings.KineticGroupingMode kineticGroupingMode)
        {
            return new KineticsAffinityDataGrouping()
            {
                DataGroupingMode = EnumDataConverter.ToEnumData(MapDataGroupingEnum(kineticGroupingMode))
            };
        }

        /// <summary>
        /// Parallel maps to Parallel2D, while Serial keeps its name.
        /// </summary>
        private static DataTransferObjects.Settings.KineticsAffinity.KineticGroupingMode MapDataGroupingEnum(KineticsAffinityBusiness.Settings.KineticGroupingMode kineticGroupingMode)
        {
            switch (kineticGroupingMode)
            {
                case KineticsAffinityBusiness.Settings.KineticGroupingMode.Serial:
                    return DataTransferObjects.Settings.KineticsAffinity.KineticGroupingMode.Serial;
                case KineticsAffinityBusiness.Settings.KineticGroupingMode.Parallel:
                    return DataTransferObjects.Settings.KineticsAffinity.KineticGroupingMode.Parallel2D;
                default:
                    throw new ArgumentOutOfRangeException(nameof(kineticGroupingMode), kineticGroupingMode, null);
            }
        }

        /// <summary>
        /// groupingChoicesDisplayString is read only when the mode is Custom, so it may be null for
        /// any other mode. For Custom, a null string throws NullReferenceException at StartsWith.
        /// In non-Custom modes CustomDataGrouping is never assigned.
        /// </summary>
        public static PlotDataGrouping GetDataGrouping(PlotBusiness.Models.PlotCurveGroupingMode plotCurveGroupingMode, string groupingChoicesDisplayString)
        {
            PlotDataGrouping dataGrouping = new PlotDataGrouping()
            {
                DataGroupingMode = EnumDataConverter.ToEnumData(MapDataGroupingEnum(plotCurveGroupingMode))
            };

            // A leading "by " is dropped case-insensitively under the current culture, leaving the
            // grouping name itself. Example: "By Ligand" becomes "Ligand", "Ligand" passes
            // unchanged, and a string that is just "by " becomes empty.
            if (plotCurveGroupingMode == PlotBusiness.Models.PlotCurveGroupingMode.Custom)
            {
                dataGrouping.CustomDataGrouping =
                    groupingChoicesDisplayString.StartsWith("by ",
                        StringComparison.CurrentCultureIgnoreCase)
                        ? groupingChoicesDisplayString.Substring(3)
                        : groupingChoicesDisplayString;
            }

            return dataGrouping;
        }

        /// <summary>
        /// AllCurves becomes AllTogether and ChannelByChannel becomes ChannelVsChannel, while
        /// Channel and Custom keep their names.
        /// </summary>
        private static DataTransferObjects.Settings.Plot.PlotCurveGroupingMode MapDataGroupingEnum(PlotBusiness.Models.PlotCurveGroupingMode plotCurveGroupingMode)
        {
            switch (plotCurveGroupingMode)
            {
                case PlotBusiness.Models.PlotCurveGroupingMode.Channel:
                    return DataTransferObjects.Settings.Plot.PlotCurveGroupingMode.Channel;
                case PlotBusiness.Models.PlotCurveGroupingMode.AllCurves:
                    return DataTransferObjects.Settings.Plot.PlotCurveGroupingMode.AllTogether;
                case PlotBusiness.Models.PlotCurveGroupingMode.ChannelByChannel:
                    return DataTransferObjects.Settings.Plot.PlotCurveGroupingMode.ChannelVsChannel;
                case PlotBusiness.Models.PlotCurveGroupingMode.Custom:
                    return DataTransferObjects.Settings.Plot.PlotCurveGroupingMode.Custom;
                default:
                    throw new ArgumentOutOfRangeException(nameof(plotCurveGroupingMode), plotCurveGroupingMode, null);
            }
        }

        /// <summary>
        /// Follows the same rules as the plot overload: the display string is read only in Custom
        /// mode and must then be non-null.
        /// </summary>
        public static SensorgramDataGrouping GetDataGrouping(SensorgramBusiness.Models.SensorgramCurveGroupingMode sensorgramCurveGroupingMode, string groupingChoicesDisplayString)
        {
            SensorgramDataGrouping dataGrouping = new SensorgramDataGrouping()
            {
                DataGroupingMode = EnumDataConverter.ToEnumData(MapDataGroupingEnum(sensorgramCurveGroupingMode))
            };

            // Uses the same "by " stripping as the plot overload, so both areas export the same
            // custom grouping text for the same display string.
            if (sensorgramCurveGroupingMode == SensorgramBusiness.Models.SensorgramCurveGroupingMode.Custom)
            {
                dataGrouping.CustomDataGrouping =
                    groupingChoicesDisplayString.StartsWith("by ",
                        StringComparison.CurrentCultureIgnoreCase)
                        ? groupingChoicesDisplayString.Substring(3)
                        : groupingChoicesDisplayString;
            }

            return dataGrouping;
        }

        /// <summary>
        /// None becomes NoGrouping on the API side, while Channel, Cycle and Custom keep their
        /// names.
        /// </summary>
        private static DataTransferObjects.Settings.Sensorgram.SensorgramCurveGroupingMode MapDataGroupingEnum(SensorgramBusiness.Models.SensorgramCurveGroupingMode sensorgramCurveGroupingMode)
        {
            switch (sensorgramCurveGroupingMode)
            {
                case SensorgramBusiness.Models.SensorgramCurveGroupingMode.Channel:
                    return DataTransferObjects.Settings.Sensorgram.SensorgramCurveGroupingMode.Channel;
                case SensorgramBusiness.Models.SensorgramCurveGroupingMode.Cycle:
                    return DataTransferObjects.Settings.Sensorgram.SensorgramCurveGroupingMode.Cycle;
                case SensorgramBusiness.Models.SensorgramCurveGroupingMode.None:
                    return DataTransferObjects.Settings.Sensorgram.SensorgramCurveGroupingMode.NoGrouping;
                case SensorgramBusiness.Models.SensorgramCurveGroupingMode.Custom:
                    return DataTransferObjects.Settings.Sensorgram.SensorgramCurveGroupingMode.Custom;
                default:
                    throw new ArgumentOutOfRangeException(nameof(sensorgramCurveGroupingMode), sensorgramCurveGroupingMode, null);
            }
        }
    }
}
