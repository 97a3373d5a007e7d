/*
 * Holds the saved state of a plot evaluation item: GUI state, axes, adjustments, boundaries,
 * filter, grouping, chart, variables, columns, markers, injections, sensorgram chart and
 * thumbnails. Every stored member is an explicit data member, so a new property is only persisted
 * once it is marked with DataMember.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.ChartSettings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.CurveInjection;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.MarkerAssignment;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.SensorgramChart;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.Plot.ReportPointAdjustment;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.Plot
{
    /// <summary>
    /// KnownType lets entries of the Variables list be InjectMetadataVariableEntity instances and
    /// still round-trip through the data contract serializer.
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
        /// The grouping mode is a separate member from Grouping, so both must be restored to
        /// rebuild the grouping.
        /// </summary>
        [DataMember]
        public PlotCurveGroupingModeDal GroupingMode { get; set; }

        [DataMember]
        public ChartSettingsEntity ChartSettings { get; set; }

        [DataMember]
        public ChartCaptionEntity ChartCaption { get; set; }

        /// <summary>
        /// Entries may be base VariableEntity instances or the InjectMetadataVariableEntity
        /// subclass.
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
        /// The constructor makes Variables an empty list, so a new instance never has a null list.
        /// A data contract serializer does not run constructors, though, so after deserialization
        /// Variables holds only what the stored data supplied.
        /// </summary>
        public PlotEntity()
        {
            Variables = new List<VariableEntity>();
        }
    }
}
