/*
 * Data contract for a plot item, built on EvaluationItemEntity. It covers GUI state, axis
 * settings, report point adjustment, boundaries, curve filter, grouping and grouping mode, chart
 * settings, right axis settings and caption. It also holds variables, columns, marker assignments,
 * injections, sensorgram chart, thumbnails and data labels. Only the Variables list is created by
 * the constructor; every other reference stays null until set.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon.ChartSettings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon.CurveInjection;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon.MarkerAssignment;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon.SensorgramChart;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.Plot.ReportPointAdjustment;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.Plot
{
    /// <summary>
    /// This entry lets Variables hold InjectMetadataVariableEntity items beside plain
    /// VariableEntity ones when serialized.
    /// </summary>
    [DataContract]
    [KnownType(typeof(InjectMetadataVariableEntity))]
    public class PlotEntity : EvaluationItemEntity
    {
        /// <summary>
        /// Gives new instances an empty Variables list so callers can add to it at once. A
        /// DataContractSerializer does not run this constructor when reading, so Variables stays
        /// null if the stored data lacks it.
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

        /// <summary>
        /// An enum property, so until set it holds the enum's zero value.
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
        /// Items are declared as VariableEntity, and each item's concrete type survives
        /// serialization through the KnownType on this class.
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
    }
}
