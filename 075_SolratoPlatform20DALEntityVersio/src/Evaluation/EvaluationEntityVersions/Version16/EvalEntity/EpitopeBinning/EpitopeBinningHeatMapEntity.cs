/*
 * Stores the selection mirroring, selection toggle, sorting and filtering settings of the heat
 * map, plus the chosen metadata source column.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EpitopeBinning
{
    using System;
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Table;

    public class EpitopeBinningHeatMapEntity
    {
        public EpitopeBinningHeatMapSelectionMirroringSetting SelectionMirroringSetting { get; set; }
        public EpitopeBinningHeatMapSelectionToggleSetting SelectionToggleSetting { get; set; }
        public EpitopeBinningHeatMapSortingSetting SortingSetting { get; set; }
        public EpitopeBinningHeatMapFilteringSetting FilterSetting { get; set; }
        /// <summary>
        /// Typed as CurveSourceEntity, so it can hold a subclass such as
        /// EpitopeBinningHeatMapColumnSourceEntity.
        /// </summary>
        public CurveSourceEntity SelectedMetadataSourceColumn { get; set; }
    }
}
