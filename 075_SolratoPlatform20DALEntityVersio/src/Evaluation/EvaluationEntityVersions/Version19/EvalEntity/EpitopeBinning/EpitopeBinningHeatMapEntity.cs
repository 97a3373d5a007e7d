/*
 * Stores the heat map options of an epitope binning evaluation: selection mirroring, selection
 * toggling, sorting, filtering and the metadata source column.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EpitopeBinning
{
    public class EpitopeBinningHeatMapEntity
    {
        public EpitopeBinningHeatMapSelectionMirroringSetting SelectionMirroringSetting { get; set; }

        public EpitopeBinningHeatMapSelectionToggleSetting SelectionToggleSetting { get; set; }

        public EpitopeBinningHeatMapSortingSetting SortingSetting { get; set; }

        public EpitopeBinningHeatMapFilteringSetting FilterSetting { get; set; }

        /// <summary>
        /// Typed as the base CurveSourceEntity, so an EpitopeBinningHeatMapColumnSourceEntity can
        /// be stored here.
        /// </summary>
        public CurveSourceEntity SelectedMetadataSourceColumn { get; set; }
    }
}
