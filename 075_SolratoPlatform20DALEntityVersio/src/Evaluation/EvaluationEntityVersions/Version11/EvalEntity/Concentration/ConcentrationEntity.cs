using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.CurveInjection;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.MarkerAssignment;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.SensorgramChart;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.SensorgramChart.Alignments;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.Table;
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Concentration
{
    /// <summary>
    /// Entity object containing evaluation parameters/result for a concentration evaluation item
    /// </summary>
    public class ConcentrationEntity : EvaluationItemEntity
    {
        /// <summary>
        /// Gets or sets the general state of GUI controls for the concentration evaluation item
        /// </summary>
        public ConcentrationGuiStateEntity GuiState { get; set; }
        
        /// <summary>
        /// Gets or sets the curve filter section for the concentration evaluation item
        /// </summary>
        public CurveFilterEntity CurveFilterEntity { get; set; }

        /// <summary>
        /// Gets or sets the map of analyte and response injections available for calibration curve definition  in the evaluation item container
        /// </summary>
        public VariableAndResponseInjectionsEntity VariableAndResponseInjections { get; set; }

        /// <summary>
        /// Gets or sets the grouping section for the evaluation item
        /// </summary>
        public GroupingEntity GroupingEntity { get; set; }

        /// <summary>
        /// Gets or sets the marker assignment section for the concentration evaluation item
        /// </summary>
        public MarkerAssignmentsEntity MarkerAssignments { get; set; }

        /// <summary>
        /// Gets or sets the group mode for the concentration evaluation item
        /// </summary>
        public ConcentrationGroupingModeDal GroupingMode { get; set; }

        /// <summary>
        /// Gets or sets the selected report point for the concentration evaluation item
        /// </summary>
        public ReportPointKeyEntity SelectedReportPoint { get; set; }

        /// <summary>
        /// Gets or sets the entities containing the concentration parameters/results for each group of curves
        /// </summary>
        public List<ConcentrationGroupEntity> ConcentrationGroups { get; set; }

        /// <summary>
        /// Gets or sets the calibration expression type selected for generation of calibration curves
        /// </summary>
        public CalibrationExpressionTypeDal CalibrationExpressionType { get; set; }

        /// <summary>
        /// Gets or sets the measured value type for the calibration
        /// </summary>
        public MeasuredValueTypeDal MeasuredValueType { get; set; }

        /// <summary>
        /// Gets or sets the calibration curve type for the calibration
        /// </summary>
        public CalibrationCurveTypeDal CalibrationCurveType { get; set; }

        /// <summary>
        /// Gets or sets the columns definition of the evaluation item container
        /// </summary>
        public ColumnsEntity Columns { get; set; }

        /// <summary>
        /// Gets or sets the thumbnail settings for the concentration evaluation item
        /// </summary>
        public ThumbnailSettingsEntity ThumbnailSettings { get; set; }

        /// <summary>
        /// Gets or sets the settings for the calibration chart for the concentration evaluation item
        /// </summary>
        public ConcentrationChartEntity CalibrationChartSettings { get; set; }

        /// <summary>
        /// Gets or sets the settings for the control sample chart for the concentration evaluation item
        /// </summary>
        public ConcentrationChartEntity ControlSampleChartSettings { get; set; }

        /// <summary>
        /// Gets or sets the settings for the sample chart for the concentration evaluation item
        /// </summary>
        public ConcentrationChartEntity SampleChartSettings { get; set; }

        /// <summary>
        /// Gets or sets the settings for the sensorgram chart for the concentration evaluation item
        /// </summary>
        public SensorgramChartEntity SensorgramChart { get; set; }
    }
}
