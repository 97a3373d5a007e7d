using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.ChartSettings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.CurveInjection;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.MarkerAssignment;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.SensorgramChart;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.Plot.ReportPointAdjustment;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.Plot
{
    /// <summary>
    /// Model for Affinity Plot
    /// </summary>
    [DataContract]
    [KnownType(typeof(InjectMetadataVariableEntity))]
    public class PlotEntity : EvaluationItemEntity
    {
        /// <summary>
        /// Screen layout flags for this plot. PlotGuiStateEntity has no DataContract attribute, so
        /// DataContractSerializer handles it as a plain type and writes all of its public
        /// read/write properties.
        /// </summary>
        [DataMember]
        public PlotGuiStateEntity GuiState { get; set; }

        /// <summary>
        /// Axis related settings (Iso affinity levels and Response range)
        /// </summary>
        [DataMember]
        public AxisSettingsEntity AxisSettings { get; set; }

        /// <summary>
        /// ReportPoint adjustments (Bulk blank subtraction, MW adjustment, Capture Adjustment,  Adjustment for controls)
        /// </summary>
        [DataMember]
        public ReportPointAdjustmentEntity ReportPointAdjustment { get; set; }

        /// <summary>
        /// Boundaries between curves
        /// </summary>
        [DataMember]
        public BoundariesEntity Boundaries { get; set; }

        /// <summary>
        /// Exclusion of a number of cycles for selected curves
        /// </summary>
        [DataMember]
        public CurveFilterEntity CurveFilter { get; set; }

        /// <summary>
        /// Grouping of curves into plots
        /// Meta-data used as variables
        /// </summary>
        [DataMember]
        public GroupingEntity Grouping { get; set; }

        /// <summary>
        /// Grouping/Merge Mode
        /// </summary>
        [DataMember]
        public PlotCurveGroupingModeDal GroupingMode { get; set; }

        /// <summary>
        /// Main Plot 
        /// </summary>
        [DataMember]
        public ChartSettingsEntity ChartSettings { get; set; }

        /// <summary>
        /// Caption for the main plot chart, stored next to ChartSettings.
        /// </summary>
        [DataMember]
        public ChartCaptionEntity ChartCaption { get; set; }

        /// <summary>
        /// The constructor sets this to an empty list. DataContractSerializer does not run
        /// constructors when it reads, so a stream without this member leaves the property null.
        /// </summary>
        [DataMember]
        public List<VariableEntity> Variables { get; set; }

        /// <summary>
        /// Result table columns shown for the plot.
        /// </summary>
        [DataMember]
        public ColumnsEntity Columns { get; set; }

        /// <summary>
        /// Marker assignments for each cycle.
        /// </summary>
        [DataMember]
        public MarkerAssignmentsEntity MarkerAssignments { get; set; }

        /// <summary>
        /// Variable and response injections for each cycle.
        /// </summary>
        [DataMember]
        public VariableAndResponseInjectionsEntity VariableAndResponseInjections { get; set; }

        /// <summary>
        /// Sensorgram chart state. The property has the same name as its type, so a rename changes
        /// the data member name and breaks stored data.
        /// </summary>
        [DataMember]
        public SensorgramChartEntity SensorgramChartEntity { get; set; }


        /// <summary>
        /// Thumbnail settings
        /// </summary>
        [DataMember]
        public ThumbnailSettingsEntity ThumbnailSettings { get; set; }

        /// <summary>
        /// This runs only for code that builds the object with new. The serializer skips it, so
        /// readers must still check Variables for null.
        /// </summary>
        public PlotEntity()
        {
            Variables = new List<VariableEntity>();
        }
    }
}
