/*
 * Holds the full state of a Version16 epitope binning evaluation item on top of
 * EvaluationItemEntity. Besides the shared filtering, grouping, marker and column parts, it keeps
 * curve subtraction with a blank injection, a sensorgram with its analysis groups, a heat map, a
 * bin chart and bin settings. Reference properties start as null and enums at their zero value.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EpitopeBinning.CurveSubtraction;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EpitopeBinning
{
    using System;
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon;
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.CurveFilter;
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.CurveGrouping;
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.MarkerAssignment;
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Table;

    /// <summary>
    ///     This class represents the entire evaluationItem document.
    /// </summary>
    public class EpitopeBinningEntity : EvaluationItemEntity
    {
        public EpitopeBinningGuiStateEntity GuiState { get; set; }
        public MarkerAssignmentsEntity MarkerAssignments { get; set; }
        public EpitopeBinningAssignableInjectionsEntity AssignableInjections { get; set; }
        public CurveFilterEntity CurveFilterEntity { get; set; }
        public GroupingEntity GroupingEntity { get; set; }
        /// <summary>
        /// Stored beside GroupingEntity and set independently of it.
        /// </summary>
        public EpitopeBinningCurveGroupingModeDal GroupingMode { get; set; }
        public EpitopeBinningCurveSubtractionEntity EpitopeBinningCurveSubtractionEntity { get; set; }
        public ThumbnailSettingsEntity ThumbnailSettings { get; set; }
        public EpitopeBinningSensorgramEntity EpitopeBinningSensorgramEntity { get; set; }
        public ColumnsEntity Columns { get; set; }
        public EpitopeBinningHeatMapEntity HeatMap { get; set; }
        public EpitopeBinningBinChartEntity BinChart { get; set; }
        /// <summary>
        /// Null unless set; EpitopeBinningBinSettingsEntity.CreateDefaultEntity returns an instance
        /// with both settings filled in.
        /// </summary>
        public EpitopeBinningBinSettingsEntity BinSettings { get; set; }
        /// <summary>
        /// An enum, so an unset value reads as its zero member.
        /// </summary>
        public AntibodyNameSettingDal AntibodyNameSetting { get; set; }
    }
}
