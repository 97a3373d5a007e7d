/*
 * Full saved state of one kinetics/affinity evaluation item. It adds to EvaluationItemEntity the
 * series list and everything that governs display: GUI panel flags, curve filter, grouping, four
 * chart settings and caption pairs, thumbnails, marker assignments, injections, the result table,
 * affinity range, report point adjustment, sample chart ranges, on/off rate charts and removed
 * ranges. It is one of the KnownType entries of ItemEntityBase, so it can appear in a Children
 * list. None of its properties has an initializer, so all reference members are null until
 * assigned.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon.ChartSettings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon.CurveInjection;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon.MarkerAssignment;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon.RemoveRanges;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.KineticsAffinity.ResultTable;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.Plot.ReportPointAdjustment;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.KineticsAffinity.Settings
{
    [SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1402:FileMayOnlyContainASingleClass", Justification = "Entity Class")]
    public class KineticsEntity : EvaluationItemEntity
    {
        public KineticsGuiStateEntity GuiState { get; set; }

        public KineticsAffinityPurposeDal DefaultPurpose { get; set; }

        /// <summary>
        /// Each SeriesEntity carries its own curves, blank subtraction and fits.
        /// </summary>
        public List<SeriesEntity> SeriesList { get; set; }

        public CurveFilterEntity CurveFilter { get; set; }

        public GroupingEntity Grouping { get; set; }

        /// <summary>
        /// Samples, blanks, residuals and affinity charts each have a settings and caption pair
        /// below; the on/off rate and affinity charts in OnOffRateEntity keep separate values.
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

        /// <summary>
        /// ResultTableEntity starts its lists empty, but this property itself is null until a table
        /// is assigned.
        /// </summary>
        public ResultTableEntity ResultTable { get; set; }

        public bool ShowRejected { get; set; }

        /// <summary>
        /// Same enum type as FitSettingsEntity.GroupingMode; each class holds its own value.
        /// </summary>
        public KineticGroupingModeDal GroupingMode { get; set; }

        public AffinityRangeAllSeriesSettingsEntity AffinityRangeSettingsEntity { get; set; }

        public ReportPointAdjustmentEntity ReportPointAdjustmentEntity { get; set; }

        public ChartRangesEntity SampleChartRanges { get; set; }

        public OnOffRateEntity OnOffRateEntity { get; set; }

        public RemoveRangesCurveSetEntity RemoveRangesCurveSetEntity { get; set; }
    }
}
