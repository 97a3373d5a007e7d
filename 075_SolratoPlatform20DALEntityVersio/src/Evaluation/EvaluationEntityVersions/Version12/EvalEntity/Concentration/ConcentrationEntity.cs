/*
 * Defines the saved state of one concentration item for the next schema version. It combines
 * shared filtering, grouping, injection and marker settings with calibration choices and per-group
 * results. The calibration, control-sample and sample charts reuse one chart-settings type, and
 * results are kept in a list of concentration groups. No member is initialized, so each starts
 * null or at its enum default.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.CurveInjection;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.MarkerAssignment;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.SensorgramChart;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.SensorgramChart.Alignments;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Concentration
{
    public class ConcentrationEntity : EvaluationItemEntity
    {
        public ConcentrationGuiStateEntity GuiState { get; set; }
        
        public CurveFilterEntity CurveFilterEntity { get; set; }
        
        public VariableAndResponseInjectionsEntity VariableAndResponseInjections { get; set; }
        
        public GroupingEntity GroupingEntity { get; set; }
        
        public MarkerAssignmentsEntity MarkerAssignments { get; set; }
        
        public ConcentrationGroupingModeDal GroupingMode { get; set; }
        /// <summary>
        /// Selects one report point by key for the whole item.
        /// </summary>
        public ReportPointKeyEntity SelectedReportPoint { get; set; }
        
        /// <summary>
        /// One entry per group; each ConcentrationGroupEntity carries its calibration curves,
        /// normalizations and sample points.
        /// </summary>
        public List<ConcentrationGroupEntity> ConcentrationGroups { get; set; }
        
        /// <summary>
        /// Three independent enum choices stored side by side; nothing here checks that their
        /// combination is consistent.
        /// </summary>
        public CalibrationExpressionTypeDal CalibrationExpressionType { get; set; }
        public MeasuredValueTypeDal MeasuredValueType { get; set; }
        public CalibrationCurveTypeDal CalibrationCurveType { get; set; }
        
        public ColumnsEntity Columns { get; set; }
        public ThumbnailSettingsEntity ThumbnailSettings { get; set; }

        /// <summary>
        /// The three chart settings share one type but are separate properties, so changing one
        /// leaves the others as they are.
        /// </summary>
        public ConcentrationChartEntity CalibrationChartSettings { get; set; }
        public ConcentrationChartEntity ControlSampleChartSettings { get; set; }
        public ConcentrationChartEntity SampleChartSettings { get; set; }
        
        public SensorgramChartEntity SensorgramChart { get; set; }
    }
}
