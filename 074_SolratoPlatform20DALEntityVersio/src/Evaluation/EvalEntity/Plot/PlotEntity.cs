/*
 * Stores all settings of one plot item as a data contract derived from EvaluationItemEntity. Every
 * property carries DataMember, so each one is written and read. Most properties point to the
 * settings types in this folder. The only logic is the constructor.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.ChartSettings;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveInjection;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Dashboard;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.MarkerAssignment;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.SensorgramChart;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.BlsMachineLearning;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.CurveAnalysis;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.ReportPointAdjustment;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot
{
    /// <summary>
    /// KnownType registers these three types with the data contract serializer. Without it, the
    /// serializer refuses a subtype found where a base type is declared, such as an
    /// InjectMetadataVariableEntity inside Variables.
    /// </summary>
    [DataContract]
    [KnownType(typeof(InjectMetadataVariableEntity))]
    [KnownType(typeof(CurveAnalysisModelEntity))]
    [KnownType(typeof(BlsMachineLearningEntity))]
    public class PlotEntity : EvaluationCommon.EvaluationItemEntity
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
        /// May hold VariableEntity subtypes. Each subtype stored here must be known to the
        /// serializer, as InjectMetadataVariableEntity is through the class attributes.
        /// </summary>
        [DataMember]
        public List<VariableEntity> Variables { get; set; }

        [DataMember]
        public ColumnsEntity Columns { get; set; }

        [DataMember]
        public MarkerAssignmentsEntity MarkerAssignments { get; set; }

        [DataMember]
        public VariableAndResponseInjectionsEntity VariableAndResponseInjections { get; set; }

        /// <summary>
        /// SensorgramEntity reaches its SensorgramChartEntity through ChartTabEntity, but a plot
        /// holds one directly.
        /// </summary>
        [DataMember]
        public SensorgramChartEntity SensorgramChartEntity { get; set; }

        [DataMember]
        public ThumbnailSettingsEntity ThumbnailSettings { get; set; }

        [DataMember]
        public DataLabelsEntity DataLabels { get; set; }

        [DataMember]
        public CurveAnalysisSettingsEntity CurveAnalysisSettings { get; set; }

        [DataMember]
        public BlsMachineLearningEntity BlsMachineLearning { get; set; }

        /// <summary>
        /// Only Variables gets a starting value, and every other reference property is null on a
        /// new plot. DataContractSerializer creates objects without running constructors, so a plot
        /// read back has this list only if the stream holds it; otherwise it stays null.
        /// </summary>
        public PlotEntity()
        {
            Variables = new List<VariableEntity>();
        }
    }
}
