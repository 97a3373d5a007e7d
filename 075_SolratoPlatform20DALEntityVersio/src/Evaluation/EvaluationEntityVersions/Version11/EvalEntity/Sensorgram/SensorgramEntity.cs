/*
 * Defines the saved state of one sensorgram item by combining shared evaluation-common entities
 * with the sensorgram chart tab. Unlike PlotEntity, it has no data-contract attributes and no
 * constructor, so every member, including the chart tab, starts null.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.CurveInjection;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.MarkerAssignment;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.RemoveRanges;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Sensorgram
{
    /// <summary>
    /// Takes the common item fields from EvaluationItemEntity, as PlotEntity does.
    /// </summary>
    public class SensorgramEntity : EvaluationItemEntity
	{
		public SensorgramGuiStateEntity GuiState { get; set; }
		
        public CurveFilterEntity CurveFilterEntity { get; set; }
        
        public GroupingEntity GroupingEntity { get; set; }
        /// <summary>
        /// Uses a sensorgram-specific grouping-mode enum, separate from the plot one, alongside the
        /// shared GroupingEntity.
        /// </summary>
        public SensorgramCurveGroupingModeDal GroupingMode { get; set; }

        /// <summary>
        /// Holds a single chart tab, through which its own chart and subtraction settings are
        /// reached.
        /// </summary>
        public ChartTabEntity ChartTabEntity { get; set; }
        
        public MarkerAssignmentsEntity MarkerAssignments { get; set; }
        public VariableAndResponseInjectionsEntity VariableAndResponseInjections { get; set; }
        public RemoveRangesCurveSetEntity RemoveRangesCurveSetEntity { get; set; }

        
        public ThumbnailSettingsEntity ThumbnailSettings { get; set; }
        public ColumnsEntity Columns { get; set; }
	}
}
