using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EpitopeBinning
{
    /// <summary>
    /// Defines the epitope binning heat map page entity.
    /// </summary>
    public class EpitopeBinningHeatMapEntity
    {
        /// <summary>
        /// Gets or sets the selection mirroring setting.
        /// </summary>
        public EpitopeBinningHeatMapSelectionMirroringSetting SelectionMirroringSetting { get; set; }

        /// <summary>
        /// Gets or sets the selection toggle setting.
        /// </summary>
        public EpitopeBinningHeatMapSelectionToggleSetting SelectionToggleSetting { get; set; }

        /// <summary>
        /// Gets or sets the sorting setting.
        /// </summary>
        public EpitopeBinningHeatMapSortingSetting SortingSetting { get; set; }

        /// <summary>
        /// Gets or sets the filtering setting.
        /// </summary>
        public EpitopeBinningHeatMapFilteringSetting FilterSetting { get; set; }

        /// <summary>
        /// Gets or sets the source of the column selection.
        /// </summary>
        public CurveSourceEntity SelectedMetadataSourceColumn { get; set; }
    }
}
