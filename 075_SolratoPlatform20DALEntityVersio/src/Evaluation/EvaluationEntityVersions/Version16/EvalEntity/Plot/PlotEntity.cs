/*
 * Root persisted state of one plot evaluation item. Each data-contract member holds one
 * sub-configuration: axes, report point adjustment, boundaries, filtering, grouping, chart
 * display, variables, columns, markers, injections, sensorgram chart, thumbnail, data labels or
 * curve analysis. PlotGuiStateEntity keeps view flags and dashboard element states. Only members
 * marked DataMember take part in data contract serialization, so a new property needs that
 * attribute to be stored.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.ChartSettings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.CurveInjection;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Dashboard;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.MarkerAssignment;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.SensorgramChart;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Plot.CurveAnalysis;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Plot.ReportPointAdjustment;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Plot
{
    /// <summary>
    /// KnownType lets the data contract serializer read and write an InjectMetadataVariableEntity
    /// held in Variables, whose element type is the base VariableEntity. It also registers
    /// CurveAnalysisModelEntity, which in turn registers its PLA and EC50 subclasses.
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

        [DataMember]
        public PlotCurveGroupingModeDal GroupingMode { get; set; }

        [DataMember]
        public ChartSettingsEntity ChartSettings { get; set; }

        [DataMember]
        public RightAxisSettingsEntity RightAxisSettings { get; set; }

        [DataMember]
        public  ChartCaptionEntity ChartCaption { get; set; }

        /// <summary>
        /// The list is declared as VariableEntity, so any other derived variable type would also
        /// need its own KnownType entry above to serialize.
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
        /// The data contract serializer does not run constructors when it creates instances.
        /// Variables is therefore an empty list only for plots built in code; after reading, it is
        /// null if the data lacked it. Every other member starts null.
        /// </summary>
        public PlotEntity()
        {
            Variables = new List<VariableEntity>();
        }
    }

    /// <summary>
    /// This class has no DataContract attribute, so the data contract serializer writes all of its
    /// public read-write properties. DashboardElements stays null until set.
    /// </summary>
    public class PlotGuiStateEntity
    {
        public bool IsExcludedDataShown { get; set; }
        public bool IsCurveMarkersShown { get; set; }
        public bool IsSettingsVisible { get; set; }
        public List<DashboardElementGuiStateEntity> DashboardElements { get; set; }
    }
}
