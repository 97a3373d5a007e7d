/*
 * Collects the heat map view settings for epitope binning: how a selection is mirrored and
 * toggled, how entries are sorted and filtered, and which curve source supplies the displayed
 * metadata. It only holds values and applies none of them itself.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EpitopeBinning
{
    public class EpitopeBinningHeatMapEntity
    {
        public EpitopeBinningHeatMapSelectionMirroringSetting SelectionMirroringSetting { get; set; }
        public EpitopeBinningHeatMapSelectionToggleSetting SelectionToggleSetting { get; set; }
        public EpitopeBinningHeatMapSortingSetting SortingSetting { get; set; }
        public EpitopeBinningHeatMapFilteringSetting FilterSetting { get; set; }

        // required for user setting infrastructure (deserialisation requires a public set, see CommonSerializationService.Deserialize)
        public CurveSourceEntity SelectedMetadataSourceColumn { get; set; }
    }
}
