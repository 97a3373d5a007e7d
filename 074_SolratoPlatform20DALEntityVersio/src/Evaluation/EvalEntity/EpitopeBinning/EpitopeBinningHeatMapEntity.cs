/*
 * Heat map view state: the selection mirroring, selection toggle, sorting and filtering settings,
 * plus the curve source column used for metadata. None of the members is initialized, so
 * reference-typed ones stay null until set.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EpitopeBinning
{
    public class EpitopeBinningHeatMapEntity
    {
        public EpitopeBinningHeatMapSelectionMirroringSetting SelectionMirroringSetting { get; set; }

        public EpitopeBinningHeatMapSelectionToggleSetting SelectionToggleSetting { get; set; }

        public EpitopeBinningHeatMapSortingSetting SortingSetting { get; set; }

        public EpitopeBinningHeatMapFilteringSetting FilterSetting { get; set; }

        public CurveSourceEntity SelectedMetadataSourceColumn { get; set; }
    }
}
