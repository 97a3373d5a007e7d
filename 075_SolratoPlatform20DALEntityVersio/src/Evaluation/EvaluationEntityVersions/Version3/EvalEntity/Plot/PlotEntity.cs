/*
 * The saved state of a plot evaluation, as a data contract: GUI flags, axes, report point
 * adjustment, boundaries, filtering, grouping, chart settings, variables, columns, markers,
 * injections, sensorgram and thumbnails. PlotGuiStateEntity and VariableEntity are plain nested
 * parts. The KnownType attribute tells DataContractSerializer about InjectMetadataVariableEntity,
 * which can appear where one of the member types declares a base type.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.ChartSettings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.CurveInjection;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.MarkerAssignment;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.SensorgramChart;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.Plot.ReportPointAdjustment;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.Plot
{
	/// <summary>
	/// Without this entry, DataContractSerializer would reject an InjectMetadataVariableEntity
	/// found in a member declared with a base type.
	/// </summary>
	[DataContract]
	[KnownType(typeof(InjectMetadataVariableEntity))]
	public class PlotEntity : ItemEntityBase
	{
		[DataMember]
		public PlotGuiStateEntity GuiState { get; set; }
		[DataMember]
		public AxisSettingsEntity AxisSettings { get; set; }
		[DataMember]
		public ReportPointAdjustmentEntity ReportPointAdjustment { get; set; }
		[DataMember]
		public BoundariesEntity Boundaries { get; set; }
		[DataMember]
		public CurveFilterEntity CurveFilter { get; set; }
		[DataMember]
		public GroupingEntity Grouping { get; set; }
		/// <summary>
		/// The grouping mode is stored apart from the Grouping entity.
		/// </summary>
		[DataMember]
		public PlotCurveGroupingModeDal GroupingMode { get; set; }
		[DataMember]
		public ChartSettingsEntity ChartSettings { get; set; }
		[DataMember]
		public ChartCaptionEntity ChartCaption { get; set; }
		/// <summary>
		/// Each variable records its id, its type and whether it is numeric.
		/// </summary>
		[DataMember]
		public List<VariableEntity> Variables { get; set; }
		[DataMember]
		public ColumnsEntity Columns { get; set; }
		[DataMember]
		public MarkerAssignmentsEntity MarkerAssignments { get; set; }
		[DataMember]
		public VariableAndResponseInjectionsEntity VariableAndResponseInjections { get; set; }
		[DataMember]
		public SensorgramChartEntity SensorgramChartEntity { get; set; }
		[DataMember]
		public ThumbnailSettingsEntity ThumbnailSettings { get; set; }
		
		/// <summary>
		/// The initializer applies only when the plot is built in code. When DataContractSerializer
		/// reads a data contract it skips constructors, so Variables then comes from the stream.
		/// Every other reference member starts out null either way.
		/// </summary>
		public PlotEntity()
		{
			Variables = new List<VariableEntity>();
		}
	}

	/// <summary>
	/// Flags for which panels and overlays of the plot view are shown.
	/// </summary>
	public class PlotGuiStateEntity
	{
		public bool IsThumbnailsVisible { get; set; }
		public bool IsPlotsVisible { get; set; }
		public bool IsSensorgramsVisible { get; set; }
		public bool IsTableVisible { get; set; }
		public bool IsSettingsVisible { get; set; }
		public bool IsExcludedDataShown { get; set; }
		public bool IsCurveMarkersShown { get; set; }
	}

 	/// <summary>
 	/// Identifies a plot variable by id and type, and marks whether its values are numeric.
 	/// </summary>
 	public class VariableEntity
	{
		public string VariableId { get; set; }
    	public VariableTypeDal VariableType { get; set; }
		public bool IsNumeric { get; set; }
	}
}
