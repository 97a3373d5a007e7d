/*
 * Defines the saved form of one plot as an evaluation item and gathers every plot setting object
 * into one data contract. The data contract serializer writes and reads each DataMember property.
 * Nested entities such as AxisSettingEntity and DataLabelsEntity carry their own known-type lists
 * for their polymorphic sources.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.ChartSettings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.CurveInjection;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.MarkerAssignment;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.SensorgramChart;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.Plot.ReportPointAdjustment;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.Plot
{
    /// <summary>
    /// The KnownType entry lets Variables hold InjectMetadataVariableEntity instances alongside
    /// plain VariableEntity ones during serialization.
    /// </summary>
    [DataContract]
    [KnownType(typeof(InjectMetadataVariableEntity))]
    public class PlotEntity : EvaluationItemEntity
    {
        /// <summary>
        /// Starts Variables as an empty list so that code adding variables to a new plot needs no
        /// null check, while every other reference member starts null. The data contract serializer
        /// does not run this constructor, so Variables is null on a deserialized plot whose data
        /// lacks it.
        /// </summary>
        public PlotEntity()
        {
            Variables = new List<VariableEntity>();
        }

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
        /// Resolves to the Plot namespace DataLabelsEntity, whose source is a CurveSourceEntity,
        /// and not to the kinetics-affinity one, whose source is a ResultColumnEntity.
        /// </summary>
        [DataMember]
        public DataLabelsEntity DataLabels { get; set; }
    }
}
