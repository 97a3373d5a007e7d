/*
 * Is the stored state of one epitope binning evaluation item, extending EvaluationItemEntity with
 * its GUI state, marker and injection assignments, filter and grouping, curve subtraction,
 * sensorgram groups, table columns, heat map, bin chart and bin settings. Each reference-typed
 * part is a separate object that starts null on a new instance.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EpitopeBinning.CurveSubtraction;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.MarkerAssignment;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EpitopeBinning
{
    public class EpitopeBinningEntity : EvaluationItemEntity
    {
        public EpitopeBinningGuiStateEntity GuiState { get; set; }

        public MarkerAssignmentsEntity MarkerAssignments { get; set; }

        public EpitopeBinningAssignableInjectionsEntity AssignableInjections { get; set; }

        public CurveFilterEntity CurveFilterEntity { get; set; }

        public GroupingEntity GroupingEntity { get; set; }

        public EpitopeBinningCurveGroupingModeDal GroupingMode { get; set; }

        /// <summary>
        /// Pairs the shared curve subtraction settings with the blank injection used by binning.
        /// </summary>
        public EpitopeBinningCurveSubtractionEntity EpitopeBinningCurveSubtractionEntity { get; set; }

        public ThumbnailSettingsEntity ThumbnailSettings { get; set; }

        public EpitopeBinningSensorgramEntity EpitopeBinningSensorgramEntity { get; set; }

        public ColumnsEntity Columns { get; set; }

        public EpitopeBinningHeatMapEntity HeatMap { get; set; }

        public EpitopeBinningBinChartEntity BinChart { get; set; }

        /// <summary>
        /// A new entity leaves this null rather than calling
        /// EpitopeBinningBinSettingsEntity.CreateDefaultEntity, so those defaults apply only where
        /// that factory is used.
        /// </summary>
        public EpitopeBinningBinSettingsEntity BinSettings { get; set; }

        public AntibodyNameSettingDal AntibodyNameSetting { get; set; }
    }
}
