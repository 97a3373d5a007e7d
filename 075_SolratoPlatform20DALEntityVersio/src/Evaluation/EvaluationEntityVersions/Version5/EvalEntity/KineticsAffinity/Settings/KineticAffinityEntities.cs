/*
 * Plain settings holders that store a kinetics/affinity evaluation, with KineticsEntity as the
 * root that aggregates GUI state, series, curve filter, grouping, chart settings, the result table
 * and on/off-rate settings. None of these classes has a constructor, so every reference and list
 * property stays null until a caller assigns it. AffinityRangeEntity is the only type with
 * behaviour: it defines value equality and a matching hash. OnOffRateEntity is the only data
 * contract here; it lists known types so that its result-column member can carry derived column
 * types through DataContractSerializer.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.EvaluationCommon.Enums;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.KineticsAffinity.ResultTable;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.KineticsAffinity.Settings {
    /// <summary>
    /// One visibility flag for affinity ranges that is shared by every series, rather than stored
    /// per series.
    /// </summary>
    public class AffinityRangeAllSeriesSettingsEntity {
        public bool IsAffinityRangeVisible { get; set; }
    }

    /// <summary>
    /// Value-like range definition; two instances compare equal when RelativeTime, Window and
    /// RelativePosition all match, so it can serve as a dictionary key or set member.
    /// </summary>
    public class AffinityRangeEntity {
        public double RelativeTime { get; set; } 
        public int Window { get; set; } 
        public RelativePositionDal RelativePosition { get; set; }

        /// <summary>
        /// Called only after the null and exact-type checks below, so other is never null here;
        /// double.Equals treats NaN as equal to NaN, unlike the == operator.
        /// </summary>
        protected bool Equals(AffinityRangeEntity other) {
            return RelativeTime.Equals(other.RelativeTime) && Window == other.Window && RelativePosition == other.RelativePosition;
        }

        public override bool Equals(object obj) {
            if (obj == null) {
                return false;
            }
            if (ReferenceEquals(this, obj)) {
                return true;
            }
            // An exact runtime-type match keeps equality symmetric, so a subclass instance never
            // equals a base instance.
            if (obj.GetType() != GetType()) {
                return false;
            }
            return Equals((AffinityRangeEntity)obj);
        }

        public override  int GetHashCode() {
            // unchecked lets the multiplications wrap instead of throwing in a checked build. For
            // example, with RelativeTime hash h, Window 3 and position value 1, the result is
            // ((h*397)^3)*397^1. The hash uses the same three fields as Equals, so equal objects
            // hash alike. Because the properties are mutable, changing one after insertion into a
            // hashed collection makes the entry unreachable.
            unchecked {
                var hashCode = RelativeTime.GetHashCode();
                hashCode = (hashCode * 397) ^ Window;
                hashCode = (hashCode * 397) ^ (int)RelativePosition;
                return hashCode;
            }
        }
    }

    /// <summary>
    /// Holds an Rmax value in two units, response units and Dalton, linked to a fitting model by
    /// its identifier string; IsApplied records whether the value is used.
    /// </summary>
    public class ConstantRmaxEntity {
        public string FittingModelIdentifier { get; set; }
        public double ConstantRmaxResponseUnit { get; set; }
        public double ConstantRmaxDalton { get; set; } 
        public bool IsApplied { get; set; }
    }

    public class KinCurveEntity
    {
        public string CurveKey { get; set; }
        /// <summary>
        /// Ranges cut out of the curve identified by CurveKey; the list is null until assigned.
        /// </summary>
        public List<RangeEntity> RemovedRanges { get; set; }
        public bool RemoveRangeAroundInject { get; set; }
    }

    public class KineticsEntity : EvaluationCommon.EvaluationItemEntity
    {
        public KineticsGuiStateEntity GuiState { get; set; }

        public KineticsAffinityPurposeDal DefaultPurpose { get; set; }
        /// <summary>
        /// Null until set, because the class has no constructor.
        /// </summary>
        public List<SeriesEntity> SeriesList { get; set; }

        public EvaluationCommon.CurveFilter.CurveFilterEntity CurveFilter { get; set; }
        public EvaluationCommon.CurveGrouping.GroupingEntity Grouping { get; set; }

        /// <summary>
        /// Four chart areas (samples, blanks, residuals, affinity), each stored as a settings
        /// object paired with a caption object.
        /// </summary>
        public EvaluationCommon.ChartSettings.ChartSettingsEntity SamplesChartSettings { get; set; }
        public EvaluationCommon.ChartSettings.ChartCaptionEntity SamplesChartCaption { get; set; }
        public EvaluationCommon.ChartSettings.ChartSettingsEntity BlanksChartSettings { get; set; }
        public EvaluationCommon.ChartSettings.ChartCaptionEntity BlanksChartCaption { get; set; }
        public EvaluationCommon.ChartSettings.ChartSettingsEntity ResidualsChartSettings { get; set; }
        public EvaluationCommon.ChartSettings.ChartCaptionEntity ResidualsChartCaption { get; set; }
        public EvaluationCommon.ChartSettings.ChartSettingsEntity AffinityChartSettings { get; set; }
        public EvaluationCommon.ChartSettings.ChartCaptionEntity AffinityChartCaption { get; set; }

        public KineticsThumbnailSettingsEntity ThumbnailSettings { get; set; }

        public EvaluationCommon.MarkerAssignment.MarkerAssignmentsEntity MarkerAssignments { get; set; }
        public EvaluationCommon.CurveInjection.VariableAndResponseInjectionsEntity VariableAndResponseInjections { get; set; }
       
       
        public ResultTableEntity ResultTable { get; set; }
        public bool ShowRejected { get; set; }
        public KineticGroupingModeDal GroupingMode{ get; set; }

        public AffinityRangeAllSeriesSettingsEntity AffinityRangeSettingsEntity { get; set;  }
        public Plot.ReportPointAdjustment.ReportPointAdjustmentEntity ReportPointAdjustmentEntity { get; set; }
        public SampleChartRangesEntity SampleChartRanges { get; set; }

        public OnOffRateEntity OnOffRateEntity { get; set; }
    }

    /// <summary>
    /// Panel visibility flags for the kinetics view; each one defaults to false on a new instance.
    /// </summary>
    public class KineticsGuiStateEntity
    {
        public bool IsThumbnailsVisible { get; set; }
        public bool IsChartsVisible { get; set; }
        public bool IsTableVisible { get; set; }  
        public bool IsSettingsVisible { get; set; } 
        public bool IsExcludedDataShown { get; set; }
        public bool IsResultTableVisible { get; set; }
        public bool IsOnOffRateMapVisible { get; set; }
        public bool IsKdMapVisible { get; set; }
        public bool IsCurveMarkersShown { get; set; }
    }

    /// <summary>
    /// Extends the shared thumbnail settings with a thumbnail type and log-axis settings for the
    /// affinity X axis.
    /// </summary>
    public class KineticsThumbnailSettingsEntity : EvaluationCommon.CurveGrouping.ThumbnailSettingsEntity
    {
        public ThumbnailTypeDal ThumbnailType { get; set; }
        public EvaluationCommon.CurveGrouping.ThumbnailLogAxisSettingsEntity AffinityXLogAxisSettings { get; set; }
    }

    /// <summary>
    /// As a data contract, only [DataMember] properties are serialized; the KnownType list lets the
    /// serializer accept those five column types where ResultColumnEntity is declared.
    /// </summary>
    [DataContract]
    [KnownType(typeof(ParameterDefinitionColumnEntity))]
    [KnownType(typeof(GeneralResultColumnEntity))]
    [KnownType(typeof(QualityResultColumnEntity))]
    [KnownType(typeof(InjectResultColumnEntity))]
    [KnownType(typeof(UserDefinedVariableResultColumnEntity))]
    public class OnOffRateEntity
    {
        [DataMember]
        public EvaluationCommon.ChartSettings.ChartSettingsEntity KineticsChartSettings { get; set; }
        [DataMember]
        public EvaluationCommon.ChartSettings.ChartCaptionEntity KineticsChartCaption { get; set; }
        [DataMember]
        public EvaluationCommon.ChartSettings.ChartSettingsEntity AffinityChartSettings { get; set; }
        [DataMember]
        public EvaluationCommon.ChartSettings.ChartCaptionEntity AffinityChartCaption { get; set; }

        /// <summary>
        /// Declared as the base column type, so it can hold any of the known column types listed
        /// above.
        /// </summary>
        [DataMember]
        public ResultColumnEntity SelectedColorByChoice { get; set; }
    }

    /// <summary>
    /// Two float endpoints; nothing here enforces an order, so Endpoint1 may be larger than
    /// Endpoint2.
    /// </summary>
    public class RangeEntity
    {
        public float Endpoint1 { get; set; }
        public float Endpoint2 { get; set; }
    }
}
