/*
 * Gathers the saved state of one kinetics/affinity evaluation node: the series and their fits, the
 * curve filter and grouping, four chart settings and caption pairs, thumbnails, markers,
 * injections, the result table, and the on/off rate and report point settings. Because it derives
 * from EvaluationItemEntity, it also carries the tree node's name, id, active flag, children and
 * pending-edit flags, and ItemEntityBase lists it as a known type so it can sit among a node's
 * children. No property has a default, so each one is null, false or the enum's zero value until
 * it is set.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.ChartSettings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.CurveInjection;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.MarkerAssignment;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.KineticsAffinity.ResultTable;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.Plot.ReportPointAdjustment;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.KineticsAffinity.Settings
{
    public class KineticsEntity : EvaluationItemEntity
    {
        public KineticsGuiStateEntity GuiState { get; set; }
        public KineticsAffinityPurposeDal DefaultPurpose { get; set; }
        /// <summary>
        /// Each SeriesEntity holds one group's curves, blank subtraction settings and fit
        /// collection, identified by its GroupKey.
        /// </summary>
        public List<SeriesEntity> SeriesList { get; set; }
        public CurveFilterEntity CurveFilter { get; set; }
        public GroupingEntity Grouping { get; set; }
        /// <summary>
        /// The samples, blanks, residuals and affinity charts each get their own settings and
        /// caption pair, so each chart is configured separately.
        /// </summary>
        public ChartSettingsEntity SamplesChartSettings { get; set; }
        public ChartCaptionEntity SamplesChartCaption { get; set; }
        public ChartSettingsEntity BlanksChartSettings { get; set; }
        public ChartCaptionEntity BlanksChartCaption { get; set; }
        public ChartSettingsEntity ResidualsChartSettings { get; set; }
        public ChartCaptionEntity ResidualsChartCaption { get; set; }
        public ChartSettingsEntity AffinityChartSettings { get; set; }
        public ChartCaptionEntity AffinityChartCaption { get; set; }
        public KineticsThumbnailSettingsEntity ThumbnailSettings { get; set; }
        public MarkerAssignmentsEntity MarkerAssignments { get; set; }
        public VariableAndResponseInjectionsEntity VariableAndResponseInjections { get; set; }
        public ResultTableEntity ResultTable { get; set; }
        public bool ShowRejected { get; set; }
        /// <summary>
        /// This GroupingMode and the one on each FitSettingsEntity share the KineticGroupingModeDal
        /// type, and nothing in these classes keeps the two values in step.
        /// </summary>
        public KineticGroupingModeDal GroupingMode { get; set; }
        public AffinityRangeAllSeriesSettingsEntity AffinityRangeSettingsEntity { get; set; }
        public ReportPointAdjustmentEntity ReportPointAdjustmentEntity { get; set; }
        public SampleChartRangesEntity SampleChartRanges { get; set; }
        public OnOffRateEntity OnOffRateEntity { get; set; }
    }
}
