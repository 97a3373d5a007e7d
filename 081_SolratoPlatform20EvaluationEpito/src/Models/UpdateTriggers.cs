/*
 * Names each update trigger raised in epitope binning as a static Trigger instance, created once
 * and returned by every get. Most trigger names begin with a prefix that tells which view they
 * concern, such as sensorgram, heat map or bin chart, and the string constants hold those prefixes
 * as text.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.UpdateHandling;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models
{
    public static class UpdateTriggers
    {
        /// <summary>
        /// Each prefix is exactly the start of the names in its group below; for example "Heat Map
        /// - Filter Changed" begins with HeatMapTrigger.
        /// </summary>
        public const string SensorgramTrigger = "Sensorgram - ";
        public const string HeatMapTrigger = "Heat Map - ";
        public const string TableTrigger = "Table - ";
        /// <summary>
        /// "Heat Map &amp; Table - " does not begin with "Heat Map - ", so
        /// HeatMapAndTableSelectionChanged matches only this prefix and not HeatMapTrigger.
        /// </summary>
        public const string HeatMapAndTableTrigger = "Heat Map & Table - ";
        public const string BinChartTrigger = "Bin Chart - ";

        /// <summary>
        /// Triggers in this group and the next have names without a view prefix.
        /// </summary>
        public static Trigger EpitopeBinningGroupingChanged { get; } = new Trigger("Grouping Changed");
        public static Trigger EpitopeBinningCurveExcluded { get; } = new Trigger("Curve Excluded or Included");
        public static Trigger EpitopeBinningCurveExcludedNotApplied { get; } = new Trigger("Curve Exclusion or Inclusion Attempted But Not Applied");
        public static Trigger EpitopeBinningCurveMarkersChanged { get; } = new Trigger("Curve Markers Changed");
        public static Trigger EpitopeBinningCurveMarkersVisibilityChanged { get; } = new Trigger("Curve Markers Visibility Changed");
        public static Trigger EpitopeBinningResultsChanged { get; } = new Trigger("Results Changed");

        public static Trigger EpitopeBinningBinGroupingChanged { get; } = new Trigger("Bin Grouping Changed");
        public static Trigger EpitopeBinningBinSettingsChanged { get; } = new Trigger("Bin Settings Changed");
        public static Trigger EpitopeBinningProtoSelectionChanged { get; } = new Trigger("Proto Selection Changed");
        public static Trigger EpitopeBinningAntibodyNamingTypeChanged { get; } = new Trigger("Antibody Naming Type Changed");

        public static Trigger SensorgramRangesChanged { get; } = new Trigger("Sensorgram - Ranges Changed");
        public static Trigger SensorgramExcluded { get; } = new Trigger("Sensorgram - Sensorgram Excluded");
        public static Trigger SensorgramBoundaryChanged { get; } = new Trigger("Sensorgram - Boundary Changed");
        public static Trigger SensorgramBoundaryGroupingChanged { get; } = new Trigger("Sensorgram - Boundary Grouping Changed");
        public static Trigger SensorgramSelectionChanged { get; } = new Trigger("Sensorgram - Selection Changed");
        public static Trigger SensorgramAlignmentChanged { get; } = new Trigger("Sensorgram - Alignment Changed");
        /// <summary>
        /// This trigger's name carries the Sensorgram prefix even though its property name does
        /// not, so it belongs with the sensorgram group.
        /// </summary>
        public static Trigger EpitopeBinningInitiate { get; } = new Trigger("Sensorgram - Initiate of Epitope Binning");

        public static Trigger HeatMapFilterChanged { get; } = new Trigger("Heat Map - Filter Changed");
        public static Trigger HeatMapSortingChanged { get; } = new Trigger("Heat Map - Sorting Changed");
        public static Trigger HeatMapAxisChanged { get; } = new Trigger("Heat Map - Axis Changed");
        public static Trigger HeatMapChartAxisChanged { get; } = new Trigger("Heat Map - Chart Axis Changed");
        public static Trigger HeatMapSelectedMetadataSourceChanged { get; } = new Trigger("Heat Map - Selected Metadata Source Changed");
        public static Trigger HeatMapMetadataChanged { get; } = new Trigger("Heat Map - Metadata Changed");
        public static Trigger HeatMapAndTableSelectionChanged { get; } = new Trigger("Heat Map & Table - Selection Changed");
        public static Trigger HeatMapSelectionRecalculation { get; } = new Trigger("Heat Map - Recalculation of Selection");

        public static Trigger BinChartConnectionSelectionChanged { get; } = new Trigger("Bin Chart - Connection Selection Changed");

        /// <summary>
        /// Its name begins with "Table Column" rather than TableTrigger, so it sits outside the
        /// prefixed groups.
        /// </summary>
        public static Trigger TableColumnSelectionChanged { get; } = new Trigger("Table Column Selection Changed");
    }
}
