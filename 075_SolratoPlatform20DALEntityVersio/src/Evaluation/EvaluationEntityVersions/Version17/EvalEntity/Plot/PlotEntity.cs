/*
 * Stored state of one plot item in an evaluation. PlotEntity gathers the GUI state, axes, report
 * point adjustment, boundaries, curve filter and grouping, chart and right-axis settings, caption,
 * variables, columns, markers, injections, sensorgram chart, thumbnail, data labels and curve
 * analysis. Each of these is a data member. PlotGuiStateEntity, RightAxisSettingsEntity and
 * VariableEntity are smaller parts that the plot owns directly.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.ChartSettings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.CurveInjection;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.MarkerAssignment;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.SensorgramChart;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Plot.CurveAnalysis;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Plot.ReportPointAdjustment;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon;


namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Plot
{
    /// <summary>
    /// The KnownType attributes let DataContractSerializer round-trip an
    /// InjectMetadataVariableEntity stored in the Variables list, which is declared with the base
    /// VariableEntity. They also register CurveAnalysisModelEntity with the serializer.
    /// </summary>
    [DataContract]
    [KnownType(typeof(InjectMetadataVariableEntity))]
    [KnownType(typeof(CurveAnalysisModelEntity))]
    public class PlotEntity : EvaluationItemEntity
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
        [DataMember]
        public PlotCurveGroupingModeDal GroupingMode { get; set; }
        [DataMember]
        public ChartSettingsEntity ChartSettings { get; set; }
        [DataMember]
        public RightAxisSettingsEntity RightAxisSettings { get; set; }
        [DataMember]
	    public ChartCaptionEntity ChartCaption { get; set; }
        /// <summary>
        /// Entries may be the derived InjectMetadataVariableEntity. Removing its KnownType from the
        /// class would break serializing such entries.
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
        [DataMember]
        public DataLabelsEntity DataLabels { get; set; }
        [DataMember]
        public CurveAnalysisSettingsEntity CurveAnalysisSettings { get; set; }

        /// <summary>
        /// Only Variables is created here, and every other member stays null until it is set.
        /// DataContractSerializer does not run constructors when reading, so Variables can still be
        /// null after deserializing data that lacks it.
        /// </summary>
        public PlotEntity()
        {

            Variables = new List<VariableEntity>();


        }

    }

    /// <summary>
    /// GUI flags for the plot view plus a state entry for each dashboard element. It has the same
    /// members as SensorgramGuiStateEntity but is a separate type.
    /// </summary>
    public class PlotGuiStateEntity
    {
        public bool IsExcludedDataShown { get; set; }
        public bool IsCurveMarkersShown { get; set; }
        public bool IsSettingsVisible { get; set; }
        public List<EvaluationCommon.Dashboard.DashboardElementGuiStateEntity> DashboardElements { get; set; }
    }

    /// <summary>
    /// Scale settings for the right Y axis: log and autoscale flags alongside manual minimum and
    /// maximum limits.
    /// </summary>
    public class RightAxisSettingsEntity
    {
        public bool IsLogarithmic { get; set; }
        public bool IsAutoscale { get; set; }
        public float MinScale { get; set; }
        public float MaxScale { get; set; }
    }

    /// <summary>
    /// Identifies one plot variable by id and variable type, with a flag telling whether its values
    /// are numeric.
    /// </summary>
    public class VariableEntity
    {
        public string VariableId { get; set; }
        public VariableTypeDal VariableType { get; set; }
        public bool IsNumeric { get; set; }
    }
}
