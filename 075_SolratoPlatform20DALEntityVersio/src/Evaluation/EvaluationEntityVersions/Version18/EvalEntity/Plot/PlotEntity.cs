using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.ChartSettings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.CurveInjection;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.MarkerAssignment;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.Plot.BlsMachineLearning;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.Plot.CurveAnalysis;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.Plot.ReportPointAdjustment;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.SensorgramChart;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.Plot
{
    /// <summary>
    /// PlotEntity required to hold the information from the flat PLA file.
    /// </summary>
    [DataContract]
    [KnownType(typeof(InjectMetadataVariableEntity))]
    [KnownType(typeof(CurveAnalysisModelEntity))]
    public class PlotEntity : EvaluationCommon.EvaluationItemEntity
    {
        /// <summary>
        /// All GUI settings which alter the drawing of the chart and other displayed elements.
        /// </summary>
        [DataMember]
        public PlotGuiStateEntity GuiState { get; set; }

        /// <summary>
        /// All settings related to the axis.
        /// </summary>
        [DataMember]
        public AxisSettingsEntity AxisSettings { get; set; }

        /// <summary>
        /// This is a field that holds the content of the "ADJUSTMENTS-START -END".
        /// </summary>
        [DataMember]
        public ReportPointAdjustmentEntity ReportPointAdjustment { get; set; }

        /// <summary>
        /// Boundaries for the left y-axis.
        /// </summary>
        [DataMember]
        public BoundariesEntity Boundaries { get; set; }

        /// <summary>
        /// Curve Filter for PDA/tPLA.
        /// </summary>
        [DataMember]
        public CurveFilterEntity CurveFilter { get; set; }

        /// <summary>
        /// Curve grouping for PDA/tPLA.
        /// </summary>
        [DataMember]
        public GroupingEntity Grouping { get; set; }

        /// <summary>
        /// GroupingMode for PDA/tPLA.
        /// </summary>
        [DataMember]
        public PlotCurveGroupingModeDal GroupingMode { get; set; }

        /// <summary>
        /// Chart setting.
        /// </summary>
        [DataMember]
        public ChartSettingsEntity ChartSettings { get; set; }

        /// <summary>
        /// Right Axis Settings.
        /// </summary>
        [DataMember]
        public RightAxisSettingsEntity RightAxisSettings { get; set; }

        /// <summary>
        /// ChartCaption.
        /// </summary>
        [DataMember]
        public ChartCaptionEntity ChartCaption { get; set; }

        /// <summary>
        /// Holds the variables used for the PLA evaluation.
        /// </summary>
        [DataMember]
        public List<VariableEntity> Variables { get; set; }

        /// <summary>
        /// Holds the columns info of the transposed columns of the pda item.
        /// </summary>
        [DataMember]
        public ColumnsEntity Columns { get; set; }

        /// <summary>
        /// For Epitope assignment Return fractions to be kept.
        /// </summary>
        [DataMember]
        public MarkerAssignmentsEntity MarkerAssignments { get; set; }

        /// <summary>
        /// Holds the response start/end markers.
        /// </summary>
        [DataMember]
        public VariableAndResponseInjectionsEntity VariableAndResponseInjections { get; set; }

        /// <summary>
        /// The underlying sensorgram entity, which contains all curve related information
        /// as well as the rest of the sensorgram information.
        /// </summary>
        [DataMember]
        public SensorgramChartEntity SensorgramChartEntity { get; set; }

        /// <summary>
        /// Settings of the thumbnails in the Curve grouping dialog.
        /// </summary>
        [DataMember]
        public ThumbnailSettingsEntity ThumbnailSettings { get; set; }

        /// <summary>
        /// Settings for displaying the data labels.
        /// </summary>
        [DataMember]
        public DataLabelsEntity DataLabels { get; set; }

        /// <summary>
        /// Settings for curve analysis.
        /// </summary>
        [DataMember]
        public CurveAnalysisSettingsEntity CurveAnalysisSettings { get; set; }

        /// <summary>
        /// Settings regarding retrieval and use of ML boundaries.
        /// </summary>
        [DataMember]
        public BlsMachineLearningEntity BlsMachineLearning { get; set; }

        /// <summary>
        /// Constructor to make sure all objects are instantiated.
        /// </summary>
        public PlotEntity()
        {
            // DataContractSerializer does not run this constructor when it reads a stream.
            // Variables can therefore still be null after loading an item whose stream lacks the
            // member. Entries may be InjectMetadataVariableEntity instances, which the serializer
            // can only read because of the KnownType attribute on this class.
            Variables = new List<VariableEntity>();
        }
    }
}
