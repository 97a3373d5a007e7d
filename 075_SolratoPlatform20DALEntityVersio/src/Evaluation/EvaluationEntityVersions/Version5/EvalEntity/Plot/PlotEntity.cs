/*
 * Root persisted state of a plot evaluation item, stored as a data contract. It collects GUI
 * visibility, axis, boundary, filter, grouping, chart, column, marker, injection, sensorgram-chart
 * and thumbnail settings. The KnownType attribute lets the Variables list, declared as
 * VariableEntity, also hold InjectMetadataVariableEntity items. Only the Variables list is created
 * up front; every other member starts as null.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.EvaluationCommon.ChartSettings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.EvaluationCommon.CurveInjection;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.EvaluationCommon.MarkerAssignment;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.EvaluationCommon.SensorgramChart;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.Plot.ReportPointAdjustment;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.Plot {
    [DataContract]
    [KnownType(typeof(InjectMetadataVariableEntity))]
    public class PlotEntity : EvaluationItemEntity {
        #region Properties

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
        public ChartCaptionEntity ChartCaption { get; set; }
        /// <summary>
        /// Items may be plain VariableEntity or the known subtype InjectMetadataVariableEntity.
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

        #endregion
        /// <summary>
        /// DataContractSerializer does not run constructors during deserialization, so Variables
        /// can still be null after loading data that lacks it; this initializer covers only
        /// instances created in code.
        /// </summary>
        public PlotEntity() {
            Variables = new List<VariableEntity>();
        }
    }
}
