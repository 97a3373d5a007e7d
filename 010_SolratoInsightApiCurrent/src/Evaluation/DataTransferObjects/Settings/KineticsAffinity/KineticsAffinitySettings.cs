/*
 * Root of the kinetics/affinity settings: injection assignment, quality prediction and its model,
 * coloring, range removal, grouping, display flags, ligand-decay Rmax adjustment, per-group
 * settings, guides and thumbnails. Nothing is created by default, so every reference starts null.
 */
using System.Collections.Generic;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters;
using System.ComponentModel.DataAnnotations;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Versioning;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.Common;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.KineticsAffinity
{
    public class KineticsAffinitySettings
    {
        public InjectionAssignment InjectionAssignment { get; set; }
        public EnumData QualityPrediction { get; set; }
        public PredictionModelSettings QualityPredictionModel { get; set; }
        public string ColorBy { get; set; }
        public RemoveRangeSettings RemoveRange { get; set; }
        public KineticsAffinityDataGrouping DataGrouping { get; set; }
        public bool ShowRejectedSeries { get; set; }
        public bool ShowAffinityRangeForAllSeries { get; set; }
        /// <summary>
        /// This applied flag is stored separately from AdjustRMaxForLigandDecaySettings, so
        /// adjustment settings can be present while the adjustment is off.
        /// </summary>
        public bool IsRmaxForLigandDecayAdjustmentApplied { get; set; }
        public AdjustRMaxForLigandDecaySettings AdjustRMaxForLigandDecaySettings { get; set; }
        /// <summary>
        /// This list uses the KineticsAffinity CurveGroupSetting from this namespace, not the
        /// epitope binning class of the same name; each entry carries its own GroupKey.
        /// </summary>
        public List<CurveGroupSetting> CurveGroupSettings { get; set; }
        public AffinityGuides AffinityGuides { get; set; }
        public ThumbnailSettings ThumbnailSettings { get; set; }
    }
}
