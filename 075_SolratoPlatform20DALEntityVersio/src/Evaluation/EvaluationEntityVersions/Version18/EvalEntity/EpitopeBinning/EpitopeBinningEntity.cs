using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.MarkerAssignment;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EpitopeBinning.CurveSubtraction;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EpitopeBinning
{
    /// <summary>
    /// Root record of an epitope binning evaluation. It combines GUI state, marker assignments,
    /// assignable injections, filtering, grouping, curve subtraction, thumbnails, sensorgram,
    /// columns, heat map, bin chart and bin settings. Any member can be null after loading older
    /// data, because nothing here initializes them.
    /// </summary>
    public class EpitopeBinningEntity : EvaluationItemEntity
    {
        public EpitopeBinningGuiStateEntity GuiState { get; set; }
        public MarkerAssignmentsEntity MarkerAssignments { get; set; }
        public EpitopeBinningAssignableInjectionsEntity AssignableInjections { get; set; }

        public CurveFilterEntity CurveFilterEntity { get; set; }
        public GroupingEntity GroupingEntity { get; set; }
        public EpitopeBinningCurveGroupingModeDal GroupingMode { get; set; }
        public EpitopeBinningCurveSubtractionEntity EpitopeBinningCurveSubtractionEntity { get; set; }
        public ThumbnailSettingsEntity ThumbnailSettings { get; set; }

        // required for user setting infrastructure (deserialisation requires a public set, see CommonSerializationService.Deserialize)
        public EpitopeBinningSensorgramEntity EpitopeBinningSensorgramEntity { get; set; }

        // required for user setting infrastructure (deserialisation requires a public set, see CommonSerializationService.Deserialize)
        public ColumnsEntity Columns { get; set; }

        // required for user setting infrastructure (deserialisation requires a public set, see CommonSerializationService.Deserialize)
        public EpitopeBinningHeatMapEntity HeatMap { get; set; }

        // required for user setting infrastructure (deserialisation requires a public set, see CommonSerializationService.Deserialize)
        public EpitopeBinningBinChartEntity BinChart { get; set; }

        // required for user setting infrastructure (deserialisation requires a public set, see CommonSerializationService.Deserialize)
        public EpitopeBinningBinSettingsEntity BinSettings { get; set; }

        /// <summary>
        /// The antibody naming choice is kept alongside the other view settings of the evaluation.
        /// </summary>
        public AntibodyNameSettingDal AntibodyNameSetting { get; set; }
    }
}
