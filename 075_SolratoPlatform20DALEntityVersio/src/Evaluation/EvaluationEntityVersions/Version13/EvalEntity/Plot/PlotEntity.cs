/*
 * Root persisted state of one plot: view and axis settings, adjustments, filtering, grouping,
 * columns, markers, injections, charts, data labels and curve analysis, plus three small helper
 * classes. PlotEntity is a data contract deriving from EvaluationItemEntity, so only its
 * [DataMember] properties take part in DataContractSerializer output; the helper classes carry no
 * attributes and are serialized by inferred contract from their public properties. Only the
 * Variables list is created in the constructor, and every other reference member is null until
 * set.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.ChartSettings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.CurveInjection;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.MarkerAssignment;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.SensorgramChart;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.KineticsAffinity.Settings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot.CurveAnalysis;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot.ReportPointAdjustment;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot
{
    /// <summary>
    /// KnownType lets polymorphic members in this graph hold InjectMetadataVariableEntity or
    /// CurveAnalysisModelEntity instances; a subtype that is used but listed in no known-type set
    /// makes serialization fail.
    /// </summary>
    [DataContract]
    [KnownType(typeof(InjectMetadataVariableEntity))]
    [KnownType(typeof(CurveAnalysisModelEntity))]
    public class PlotEntity : EvaluationItemEntity
    {
        /// <summary>
        /// A new property needs [DataMember] to be persisted; without it, it is silently left out.
        /// </summary>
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
        [DataMember]
        public DataLabelsEntity DataLabels { get; set; }
        [DataMember]
        public CurveAnalysisSettingsEntity CurveAnalysisSettings { get; set; }

        /// <summary>
        /// DataContractSerializer does not run this constructor on deserialization, so Variables
        /// can still be null after loading data that lacks it.
        /// </summary>
        public PlotEntity()
        {
            Variables = new List<VariableEntity>();
        }
    }

    /// <summary>
    /// Visibility toggles for the plot view's panes and overlays, all defaulting to false.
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
    /// Right-axis scale settings; both float limits default to 0 and the two flags to false.
    /// </summary>
    public class RightAxisSettingsEntity
    {
        public bool IsLogarithmic { get; set; }
        public bool IsAutoscale { get; set; }
        public float MinScale { get; set; }
        public float MaxScale { get; set; }
    }

    /// <summary>
    /// One variable used by the plot, identified by a string id, with its kind and whether it is
    /// numeric.
    /// </summary>
    public class VariableEntity
    {
        public string VariableId { get; set; }
        public VariableTypeDal VariableType { get; set; }
        public bool IsNumeric { get; set; }
    }
}
