/*
 * Full stored state of one plot item: GUI state, axes, report point adjustment, boundaries,
 * filtering and grouping, chart and right axis settings, caption, variables, columns, marker
 * assignments, injections, an embedded sensorgram chart, thumbnail, data labels, curve analysis
 * and a BlsMachineLearning block. Most parts are separate entity types from the Plot folder or
 * EvaluationCommon. Polymorphic members such as VariableEntity and AdjustedModelBaseEntity depend
 * on their KnownType registrations to round-trip subtypes.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.ChartSettings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveInjection;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Dashboard;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.MarkerAssignment;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.SensorgramChart;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.BlsMachineLearning;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.CurveAnalysis;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.ReportPointAdjustment;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot
{
    /// <summary>
    /// Under DataContract only members marked DataMember are serialized, so a property added
    /// without the attribute would be left out of saved plots.
    /// </summary>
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
        /// GroupingMode is stored beside the Grouping entity, and nothing here keeps the two
        /// consistent.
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
        /// Elements may be InjectMetadataVariableEntity instances, which VariableEntity registers
        /// as a known type.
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
        /// The same SensorgramChartEntity type that ChartTabEntity uses for sensorgram tabs,
        /// embedded here for each plot.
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
        /// Only direct construction creates the empty Variables list. Every other reference member
        /// starts null, and a serializer that skips constructors leaves Variables null as well.
        /// </summary>
        public PlotEntity()
        {
            Variables = new List<VariableEntity>();
        }
    }
}
