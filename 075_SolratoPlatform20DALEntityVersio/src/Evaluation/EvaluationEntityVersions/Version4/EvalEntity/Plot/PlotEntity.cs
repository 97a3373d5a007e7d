/*
 * Holds the saved state of one plot in version-4 evaluations. This includes GUI state, axes,
 * report point adjustment, boundaries, curve filtering and grouping, chart settings and caption,
 * variables, columns, markers, injections, a sensorgram chart and thumbnails. The class is marked
 * DataContract, and every property carries DataMember, so all of them are serialized. Only
 * Variables gets a value when the object is built with new.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.Plot
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon;
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.ChartSettings;
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.CurveGrouping;
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.CurveInjection;
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.MarkerAssignment;
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.SensorgramChart;
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.Table;
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.Plot.ReportPointAdjustment;

    /// <summary>
    /// This lets Variables hold InjectMetadataVariableEntity items even though the element type of
    /// the list is VariableEntity.
    /// </summary>
    [KnownType(typeof(InjectMetadataVariableEntity))]
    [DataContract]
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

        /// <summary>
        /// The type is reached through EvaluationCommon.CurveFilter because this file has no using
        /// directive for that namespace.
        /// </summary>
        [DataMember]
        public EvaluationCommon.CurveFilter.CurveFilterEntity CurveFilter { get; set; }

        [DataMember]
        public GroupingEntity Grouping { get; set; }

        /// <summary>
        /// GroupingMode is stored separately from Grouping and uses the plot-specific enum.
        /// </summary>
        [DataMember]
        public PlotCurveGroupingModeDal GroupingMode { get; set; }

        [DataMember]
        public ChartSettingsEntity ChartSettings { get; set; }

        [DataMember]
        public ChartCaptionEntity ChartCaption { get; set; }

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
        /// DataContractSerializer does not run constructors when it deserializes. A deserialized
        /// PlotEntity with no Variables element therefore has Variables set to null, not to an
        /// empty list.
        /// </summary>
        public PlotEntity()
        {
            this.Variables = new List<VariableEntity>();
        }
    }
}
