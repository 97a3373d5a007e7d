/*
 * Gathers the whole saved state of one epitope binning evaluation item on top of the shared
 * evaluation item base. The state runs from GUI state and injection role assignments, through
 * curve filtering, grouping and subtraction, to table columns, heat map, bin chart, bin settings
 * and antibody naming. Each part is its own entity, reached through this object. Nothing here
 * creates them, so every reference starts null, and code that reads an item must check each part
 * or fill it.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EpitopeBinning.CurveSubtraction;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.MarkerAssignment;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EpitopeBinning
{
    public class EpitopeBinningEntity : EvaluationItemEntity
    {
        public EpitopeBinningGuiStateEntity GuiState { get; set; }

        public MarkerAssignmentsEntity MarkerAssignments { get; set; }

        public EpitopeBinningAssignableInjectionsEntity AssignableInjections { get; set; }

        public CurveFilterEntity CurveFilterEntity { get; set; }

        /// <summary>
        /// The grouping data and the grouping mode on the next line are stored as independent
        /// values; setting one does not change the other.
        /// </summary>
        public GroupingEntity GroupingEntity { get; set; }

        public EpitopeBinningCurveGroupingModeDal GroupingMode { get; set; }

        public EpitopeBinningCurveSubtractionEntity EpitopeBinningCurveSubtractionEntity { get; set; }

        public ThumbnailSettingsEntity ThumbnailSettings { get; set; }

        public EpitopeBinningSensorgramEntity EpitopeBinningSensorgramEntity { get; set; }

        public ColumnsEntity Columns { get; set; }

        public EpitopeBinningHeatMapEntity HeatMap { get; set; }

        public EpitopeBinningBinChartEntity BinChart { get; set; }

        /// <summary>
        /// Starts null. EpitopeBinningBinSettingsEntity.CreateDefaultEntity can supply
        /// bidirectional acceptance with uncertain results kept as uncertain.
        /// </summary>
        public EpitopeBinningBinSettingsEntity BinSettings { get; set; }

        public AntibodyNameSettingDal AntibodyNameSetting { get; set; }
    }
}
