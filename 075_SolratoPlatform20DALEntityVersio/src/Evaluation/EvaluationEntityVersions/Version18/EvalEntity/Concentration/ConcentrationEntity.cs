/*
 * Defines the stored shape of a concentration evaluation item. ConcentrationEntity extends
 * EvaluationItemEntity with GUI state, curve filter, injection, grouping and marker settings, the
 * grouping mode, report point and calibration types, table columns, thumbnail and chart settings,
 * and a list of ConcentrationGroupEntity. Each group is keyed by a string and holds calibration
 * curves, channel normalizations, calibration trends and trend curves, plus sample and
 * control-sample points. Each PointEntity carries results before and after normalization as
 * PointResultsEntity, whose concentrations are ConcentrationValueEntity pairs of an optional value
 * and a value type.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.CurveInjection;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.MarkerAssignment;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.SensorgramChart;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.SensorgramChart.Alignments;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.Table;
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.Concentration
{
    public class ConcentrationEntity : EvaluationCommon.EvaluationItemEntity
    {
        // Properties
        public ConcentrationGuiStateEntity GuiState { get; set; }
        public CurveFilterEntity CurveFilterEntity { get; set; }
        public VariableAndResponseInjectionsEntity VariableAndResponseInjections { get; set; }
        public GroupingEntity GroupingEntity { get; set; }
        public MarkerAssignmentsEntity MarkerAssignments { get; set; }
        public ConcentrationGroupingModeDal GroupingMode { get; set; }
        public ReportPointKeyEntity SelectedReportPoint { get; set; }
        /// <summary>
        /// The lists in these classes stay null until they are assigned, because no constructor
        /// creates them, unlike in the entity model classes.
        /// </summary>
        public List<ConcentrationGroupEntity> ConcentrationGroups { get; set; }
        public CalibrationExpressionTypeDal CalibrationExpressionType { get; set; }
        public MeasuredValueTypeDal MeasuredValueType { get; set; }
        public CalibrationCurveTypeDal CalibrationCurveType { get; set; }
        public ColumnsEntity Columns { get; set; }
        public ThumbnailSettingsEntity ThumbnailSettings { get; set; }
        /// <summary>
        /// Three separate ConcentrationChartEntity instances, one each for the calibration,
        /// control-sample and sample charts.
        /// </summary>
        public ConcentrationChartEntity CalibrationChartSettings { get; set; }
        public ConcentrationChartEntity ControlSampleChartSettings { get; set; }
        public ConcentrationChartEntity SampleChartSettings { get; set; }
        public SensorgramChartEntity SensorgramChart { get; set; }
    }

    public class ConcentrationGroupEntity
    {
        /// <summary>
        /// A string key for the group; points refer to curves by their own CurveKey string rather
        /// than by object reference.
        /// </summary>
        public string GroupKey { get; set; }
        public List<CalibrationCurveEntity> CalibrationCurves { get; set; }
        public List<ChannelNormalizationEntity> ChannelNormalizations { get; set; }
        public List<PointEntity> SamplePoints { get; set; }
        public List<PointEntity> ControlSamplePoints { get; set; }
        public List<CalibrationTrendEntity> CalibrationTrends { get; set; }
        public List<CalibrationTrendCurveEntity> CalibrationTrendCurves { get; set; }
    }

    public class ConcentrationGuiStateEntity
    {
        public bool IsExcludedDataShown { get; set; }
        public bool IsCurveMarkersShown { get; set; }
        public bool IsSettingsVisible { get; set; }
        public List<EvaluationCommon.Dashboard.DashboardElementGuiStateEntity> DashboardElements { get; set; }
    }

    public class ConcentrationValueEntity
    {
        /// <summary>
        /// A nullable float, so a concentration can be stored without a value and with only
        /// ValueType set.
        /// </summary>
        public float? Value { get; set; }
        public ConcentrationValueTypeDal ValueType { get; set; }
    }

    public class PointEntity
    {
        public string CurveKey { get; set; }
        /// <summary>
        /// Two PointResultsEntity instances hold the results before and after normalization;
        /// ChannelNormalization holds a ChannelNormalizationFactorEntity for the point.
        /// </summary>
        public PointResultsEntity ResultsBeforeNormalization { get; set; }
        public PointResultsEntity ResultsAfterNormalization { get; set; }
        public ChannelNormalizationFactorEntity ChannelNormalization { get; set; }
    }

    public class PointResultsEntity
    {
        /// <summary>
        /// Every field is nullable, so a result can be stored with any subset of values present.
        /// Measured values and percentages are doubles, while concentrations are floats.
        /// </summary>
        public double? MeasuredValue { get; set; }
        public float? ExpectedConcentration { get; set; }
        public ConcentrationValueEntity MeasuredConcentration { get; set; }
        public ConcentrationValueEntity CalculatedConcentration { get; set; }
        public double? ComparedToExpectedPercent { get; set; }
        public int? CalibrationCurveNumber { get; set; }
        public float? AverageCalculatedConcentration { get; set; }
        public double? AverageComparedToExpectedPercent { get; set; }
        public double? CoefficientOfVariationPercent { get; set; }
    }

    /// <summary>
    /// Unlike PointResultsEntity, both fields here are non-nullable, so each defaults to 0 when it
    /// is not set.
    /// </summary>
    public class TrendPointEntity
    {
        public float ExpectedConcentration { get; set; }
        public double InterpolatedMeasuredValue { get; set; }
    }
}
