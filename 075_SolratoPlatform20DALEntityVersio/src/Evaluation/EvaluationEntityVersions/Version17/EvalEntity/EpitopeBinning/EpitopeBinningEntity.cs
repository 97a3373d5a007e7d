using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EpitopeBinning.CurveSubtraction;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.Dashboard;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.MarkerAssignment;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EpitopeBinning
{
    /// <summary>
    /// Represents a epitope binning result entity that contains all information about one epitope binning result.
    /// </summary>
    public class EpitopeBinningEntity : EvaluationItemEntity
    {
        /// <summary>
        /// Gets or sets the gui state.
        /// </summary>
        public EpitopeBinningGuiStateEntity GuiState { get; set; }

        /// <summary>
        /// Gets or sets the entity for marker assingments of the BindingInjection.
        /// </summary>
        public MarkerAssignmentsEntity MarkerAssignments { get; set; }

        /// <summary>
        /// Gets or sets the assignable injections for the epitope binning page.
        /// </summary>
        public EpitopeBinningAssignableInjectionsEntity AssignableInjections { get; set; }

        /// <summary>
        /// Gets or sets the entity for the CurveFilters of Binder evaluation.
        /// </summary>
        public CurveFilterEntity CurveFilterEntity { get; set; }

        /// <summary>
        /// Gets or sets the entity for the Evaluation CurveGrouping.
        /// </summary>
        public GroupingEntity GroupingEntity { get; set; }

        /// <summary>
        /// Gets or sets the entity for the Epitope binning grouping mode.
        /// </summary>
        public EpitopeBinningCurveGroupingModeDal GroupingMode { get; set; }

        /// <summary>
        /// Gets or sets the CurveSubtractionEntity for sensorgram curve subtraction.
        /// </summary>
        public EpitopeBinningCurveSubtractionEntity EpitopeBinningCurveSubtractionEntity { get; set; }

        /// <summary>
        /// Gets or sets the chart entity for the epitope binning thumbnail chart.
        /// </summary>
        public ThumbnailSettingsEntity ThumbnailSettings { get; set; }

        /// <summary>
        /// Gets or sets the entity for the conc sensorgram chart.
        /// </summary>
        public EpitopeBinningSensorgramEntity EpitopeBinningSensorgramEntity { get; set; }

        /// <summary>
        /// Gets or sets the entity for the table.
        /// </summary>
        public ColumnsEntity Columns { get; set; }

        /// <summary>
        /// Gets or sets the heat map entity.
        /// </summary>
        public EpitopeBinningHeatMapEntity HeatMap { get; set; }

        /// <summary>
        /// Gets or sets the epitope binning bin chart entity.
        /// </summary>
        public EpitopeBinningBinChartEntity BinChart { get; set; }

        /// <summary>
        /// Gets or sets the epitope binning bin settings entity.
        /// </summary>
        public EpitopeBinningBinSettingsEntity BinSettings { get; set; }

        /// <summary>
        /// Gets or sets the setting of the antibody naming.
        /// </summary>
        public AntibodyNameSettingDal AntibodyNameSetting { get; set; }
    }
}
