using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.EvaluationCommon.ChartSettings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.EvaluationCommon.CurveInjection;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.EvaluationCommon.MarkerAssignment;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.EvaluationCommon.SensorgramChart;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.KineticsAffinity;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.KineticsAffinity.Settings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.Plot.ReportPointAdjustment;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.Plot
{
    // WARNING the fields of following ENTITIES will be imported by DataTypeCompare.xml to
    // Solrato.Platform20.DAL.Entity.EvaluationEntity to automatically provide a list of all bindable values. So don't forget to update BindableValue.cs
    [DataContract]
    [KnownType(typeof (InjectMetadataVariableEntity))]
    public class PlotEntity : EvaluationItemEntity
    {
        /// <summary>
        /// Each member marked DataMember is written by name, so renaming a property breaks reading
        /// older saved evaluations that use the old name.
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

        /// <summary>
        /// Stored beside Grouping; the two are kept as separate members and the enum is not derived
        /// from the grouping entity.
        /// </summary>
        [DataMember]
        public PlotCurveGroupingModeDal GroupingMode { get; set; }

        [DataMember]
        public ChartSettingsEntity ChartSettings { get; set; }

        [DataMember]
        public RightAxisSettingsEntity RightAxisSettings { get; set; }

        [DataMember]
        public ChartCaptionEntity ChartCaption { get; set; }

        // a list with existing control variables and their types. Outdated, but read-only -> we kept it
        // for backwards compatibility.
        [DataMember]
        public List<VariableEntity> Variables { get; set; }

        //Columns have a list property for Remove Ranges, which does not exist on the Surface SPR client
        //for Plots.
        [DataMember]
        public ColumnsEntity Columns { get; set; }

        // Also populated directly during deserialization. Property of type List because the chart flattens
        // this structure to a simple list internally, which gets serialized.
        [DataMember]
        public MarkerAssignmentsEntity MarkerAssignments { get; set; }

        // Also populated directly during deserialization.
        // In SAV the controlFormulas also exists to store the ControlSettings
        // on the evaluation. This is omitted here, because we refactored it.
        // The ControlSettings are now in the analysis. This keeps the evaluation independent on controls.
        [DataMember]
        public VariableAndResponseInjectionsEntity VariableAndResponseInjections { get; set; } 

        // For export of measurement data
        [DataMember]
        public SensorgramChartEntity SensorgramChartEntity { get; set; }

        //Thumbnail settings for Plot Thumbnails
        [DataMember]
        public ThumbnailSettingsEntity ThumbnailSettings { get; set; }


        // Wrong property names causes an error that is not reproducable
        [DataMember]
        public DataLabelsEntity DataLabels { get; set; }


        /// <summary>
        /// Only Variables is created here; every other member stays null until the serializer or
        /// the caller fills it. The Data Contract serializer does not run this constructor, so a
        /// stream without Variables leaves it null.
        /// </summary>
        public PlotEntity()
        {
            Variables = new List<VariableEntity>();
        }
    }

    // used to restore the collapsed / expanded state of individual elements when CopyEvaluation by the XYPlot Viewmodel
    public class PlotGuiStateEntity
    {
        /// <summary>
        /// Plain booleans without DataMember; this type only holds visibility of panels to restore
        /// when an evaluation is copied.
        /// </summary>
        public bool IsThumbnailsVisible { get; set; }
        public bool IsPlotsVisible { get; set; }
        public bool IsSensorgramsVisible { get; set; }
        public bool IsTableVisible { get; set; }
        public bool IsSettingsVisible { get; set; }
        public bool IsExcludedDataShown { get; set; }
        public bool IsCurveMarkersShown { get; set; }
    }

    /// <summary>
    /// Scale limits are floats, so values set from doubles lose precision on save.
    /// </summary>
    public class RightAxisSettingsEntity
    {
        public bool IsLogarithmic { get; set; }
        public bool IsAutoscale { get; set; }
        public float MinScale { get; set; }
        public float MaxScale { get; set; }
    }

    // Stores the variable name of a control and their types for later substitution
    public class VariableEntity
    {
        // they may be duplicates
        public string VariableId { get; set; }
        /// <summary>
        /// VariableId may repeat, so lookups by id must not assume a single match.
        /// </summary>
        public VariableTypeDal VariableType { get; set; }

        // maintain the numeric flag, so we avoid unnecessary type changes
        public bool IsNumeric { get; set; }
    }
}
