/*
 * Top-level persisted plot item, gathering display state, axes, adjustment, filtering, grouping,
 * chart, annotation, variable, column, marker, injection and analysis settings into one object
 * graph under a data contract. Only members marked DataMember are written, so a new property
 * without that attribute is silently not persisted. Nested types that lack their own data contract
 * are serialized by all their public read/write properties.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.ChartSettings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.CurveInjection;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.MarkerAssignment;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.SensorgramChart;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.KineticsAffinity.Settings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot.CurveAnalysis;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot.ReportPointAdjustment;
using ReportPointAdjustmentEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot.ReportPointAdjustment.ReportPointAdjustmentEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot
{
    /// <summary>
    /// Known types let the serializer handle derived instances found where a member or collection
    /// is declared with a base type. A derived type that is not reachable through some known-type
    /// list makes serialization fail.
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

        /// <summary>
        /// Holds the adjustment tree: a master UseAdjustments switch and one child per adjustment
        /// kind, each with its own switch.
        /// </summary>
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

        [DataMember]
        public DataLabelsEntity DataLabels { get; set; }

        [DataMember]
        public CurveAnalysisSettingsEntity CurveAnalysisSettings { get; set; }

        /// <summary>
        /// Only Variables is created, so a new plot can take variables at once, while every other
        /// member starts null. Deserialization does not run this constructor, so Variables is null
        /// after a load that stored none.
        /// </summary>
        public PlotEntity()
        {
            Variables = new List<VariableEntity>();
        }
    }
}
