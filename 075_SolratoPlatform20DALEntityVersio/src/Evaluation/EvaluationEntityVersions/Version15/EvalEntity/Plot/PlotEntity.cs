/*
 * Data-contract root for one plot's stored state, deriving from EvaluationItemEntity. It
 * aggregates GUI state, axis and chart settings, report point adjustment, boundaries, filtering
 * and grouping, variables, columns, markers, injections, the sensorgram chart, thumbnail settings,
 * data labels and curve analysis settings. Only members marked DataMember take part in data
 * contract serialization. The constructor creates just the Variables list, so every other member
 * stays null until assigned.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.ChartSettings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveInjection;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.MarkerAssignment;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.SensorgramChart;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.CurveAnalysis;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.ReportPointAdjustment;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot
{
    /// <summary>
    /// KnownType lets Variables hold InjectMetadataVariableEntity items alongside plain
    /// VariableEntity ones.
    /// </summary>
    [DataContract]
    [KnownType(typeof(InjectMetadataVariableEntity))]
    [KnownType(typeof(CurveAnalysisModelEntity))]
    public class PlotEntity : EvaluationItemEntity
    {
        /// <summary>
        /// If deserialization skips constructors, as DataContractSerializer does, Variables is null
        /// whenever it is absent from the stored data.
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
        /// <summary>
        /// Uses ColumnsEntity, the same type the PLA and EC50 models use for their result and
        /// setting columns.
        /// </summary>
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
        /// not to the same-named kinetics/affinity class.
        /// </summary>
        [DataMember]
        public DataLabelsEntity DataLabels { get; set; }
        /// <summary>
        /// When built with its own constructor, this object gives the plot both a PLA and an EC50
        /// model.
        /// </summary>
        [DataMember]
        public CurveAnalysisSettingsEntity CurveAnalysisSettings { get; set; }
    }
}
