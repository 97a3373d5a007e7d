using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.CurveInjection;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.Dashboard;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.MarkerAssignment;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.SensorgramChart;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.SensorgramChart.Alignments;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Concentration
{
    /// <summary>
    /// Represents the Entity of a Concentration.
    /// </summary>
    public class ConcentrationEntity : EvaluationItemEntity
    {
        /// <summary>
        /// Gets or sets the gui state entity.
        /// </summary>
        public ConcentrationGuiStateEntity GuiState { get; set; }

        /// <summary>
        /// Gets or sets the entity for the CurveFilters of Binder evaluation.
        /// </summary>
        public CurveFilterEntity CurveFilterEntity { get; set; }

        /// <summary>
        /// Gets or sets the VariableResponseAssignment for the sensoram.
        /// </summary>
        public VariableAndResponseInjectionsEntity VariableAndResponseInjections { get; set; }

        /// <summary>
        /// Gets or sets the entity for the Evaluation CurveGrouping.
        /// </summary>
        public GroupingEntity GroupingEntity { get; set; }

        /// <summary>
        /// Gets or sets the entity for marker assingments of the BindingInjection.
        /// </summary>
        public MarkerAssignmentsEntity MarkerAssignments { get; set; }

        /// <summary>
        /// Gets or sets the value which indicates whether conc available in the page.
        /// </summary>
        public ConcentrationGroupingModeDal GroupingMode { get; set; }

        /// <summary>
        /// Gets or sets the entity for the selected report point.
        /// </summary>
        public ReportPointKeyEntity SelectedReportPoint { get; set; }

        /// <summary>
        /// Gets or sets the ConcentrationGroups of the Concentration.
        /// </summary>
        public List<ConcentrationGroupEntity> ConcentrationGroups { get; set; }

        /// <summary>
        /// Gets or sets the Calibraion CalibrationExpressionType of the Concentration.
        /// </summary>
        public CalibrationExpressionTypeDal CalibrationExpressionType { get; set; }

        /// <summary>
        /// Gets or sets the MeasuredValue type of the Concentration.
        /// </summary>
        public MeasuredValueTypeDal MeasuredValueType { get; set; }

        /// <summary>
        /// Gets or sets the CalibrationCurveType of the Concentration.
        /// </summary>
        public CalibrationCurveTypeDal CalibrationCurveType { get; set; }

        /// <summary>
        /// Gets or sets the entity for the Concentration table.
        /// </summary>
        public ColumnsEntity Columns { get; set; }

        /// <summary>
        /// Gets or sets the chart entity for the concentration thumbnail chart.
        /// </summary>
        public ThumbnailSettingsEntity ThumbnailSettings { get; set; }

        /// <summary>
        /// Gets or sets the chart settings entity for the calibration chart.
        /// </summary>
        public ConcentrationChartEntity CalibrationChartSettings { get; set; }

        /// <summary>
        /// Gets or sets the chart settings entity for the control sample chart.
        /// </summary>
        public ConcentrationChartEntity ControlSampleChartSettings { get; set; }

        /// <summary>
        /// Gets or sets the chart settings entity for the sample chart.
        /// </summary>
        public ConcentrationChartEntity SampleChartSettings { get; set; }

        /// <summary>
        /// Gets or sets the conc sensorgram chart entity.
        /// </summary>
        public SensorgramChartEntity SensorgramChart { get; set; }
    }
}
