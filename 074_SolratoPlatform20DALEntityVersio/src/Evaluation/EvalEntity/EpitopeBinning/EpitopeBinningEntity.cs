/*
 * Top-level stored state for an epitope binning evaluation item, extending EvaluationItemEntity.
 * It holds GUI state, marker assignments, the antibody and antigen injections, curve filtering,
 * grouping settings and mode, and curve subtraction. It also holds thumbnails, sensorgram settings
 * and groups, table columns, heat map and bin chart view state, bin settings and the antibody name
 * setting. Each member is null or at its default value until assigned.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EpitopeBinning.CurveSubtraction;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.MarkerAssignment;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EpitopeBinning
{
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

        public EpitopeBinningSensorgramEntity EpitopeBinningSensorgramEntity { get; set; }

        public ColumnsEntity Columns { get; set; }

        public EpitopeBinningHeatMapEntity HeatMap { get; set; }

        public EpitopeBinningBinChartEntity BinChart { get; set; }

        /// <summary>
        /// Not given a default here; EpitopeBinningBinSettingsEntity.CreateDefaultEntity builds a
        /// filled-in instance when one is needed.
        /// </summary>
        public EpitopeBinningBinSettingsEntity BinSettings { get; set; }

        public AntibodyNameSettingDal AntibodyNameSetting { get; set; }
    }
}
