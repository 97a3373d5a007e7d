/*
 * Defines the saved state of one plot item as a data contract. It combines the axis, boundary,
 * adjustment, chart and analysis entities from this folder with shared evaluation-common pieces.
 * Only members marked DataMember are serialized, and the KnownType attributes let polymorphic
 * members round-trip. The constructor creates an empty Variables list, while every other member
 * starts null.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.ChartSettings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.CurveInjection;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.MarkerAssignment;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.SensorgramChart;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Plot.CurveAnalysis;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Plot.ReportPointAdjustment;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Plot
{
    /// <summary>
    /// Lets the serializer accept these derived types wherever a base-typed member of this object
    /// graph holds one.
    /// </summary>
    [KnownType(typeof(InjectMetadataVariableEntity))]
    [KnownType(typeof(CurveAnalysisModelEntity))]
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
        
        [DataMember]
        public CurveFilterEntity CurveFilter { get; set; }
        [DataMember]
        public GroupingEntity Grouping { get; set; }
        /// <summary>
        /// Stored separately from Grouping, so the mode and the grouping entity can be set
        /// independently.
        /// </summary>
        [DataMember]
        public PlotCurveGroupingModeDal GroupingMode { get; set; }
        [DataMember]
        public ChartSettingsEntity ChartSettings { get; set; }
        [DataMember]
        public RightAxisSettingsEntity RightAxisSettings { get; set; }
        [DataMember]
        public ChartCaptionEntity ChartCaption { get; set; }
        
        /// <summary>
        /// Declared with the base type; entries may be InjectMetadataVariableEntity, which the
        /// KnownType above makes serializable.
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
        /// Gives Variables an empty list so callers can add to it without a null check. The
        /// data-contract serializer does not run constructors when it deserializes, so an object
        /// read back can still have a null Variables if the data lacks that member.
        /// </summary>
        public PlotEntity()
        {
            Variables = new List<VariableEntity>();
        }
    }
}
