/*
 * Root of the epitope binning settings. It ties together grouping, per-curve-group boundary lines,
 * coloring, alignment, injection assignment, sensorgram subtraction, binning, antibody naming, and
 * the sensorgram, heat map and bin chart options.
 */
using System.Collections.Generic;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.Common;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.EpitopeBinning
{
    public class EpitopeBinningSettings
    {
        public EpitopeBinningDataGrouping DataGrouping { get; set; }
        /// <summary>
        /// CurveGroupSetting here resolves to the EpitopeBinning class in this namespace, which
        /// takes precedence over any type of that name brought in by using directives;
        /// KineticsAffinity has a separate class of the same name.
        /// </summary>
        public List<CurveGroupSetting> CurveGroupSettings { get; set; }
        public string ColorBy { get; set; }
        public EpitopeAlignment Alignment { get; set; }
        public EpitopeBinningInjectionAssignment BinningInjectionAssignment { get; set; }
        public SensorgramSubtraction SensorgramSubtraction { get; set; }
        public BinningSettings BinningSettings { get; set; }
        public AntibodyNames AntibodyNames { get; set; }
        public SensorgramChart SensorgramChart { get; set; }
        public HeatMap HeatMap { get; set; }
        public BinChart BinChart { get; set; }
    }
}
