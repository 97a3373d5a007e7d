/*
 * Stores the display state of the bin chart: three layer and selection flags, which default to
 * false, the antibody order, a metadata source and the legend position.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EpitopeBinning
{
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.ChartSettings;
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Table;

    public class EpitopeBinningBinChartEntity
    {
        public bool IsConnectionLayerVisible { get; set; }
        public bool IsTagLayerVisible { get; set; }
        public bool IsToggleSelection { get; set; }
        public BinChartAntibodyOrderDal AntibodyOrder { get; set; }
        /// <summary>
        /// Typed as CurveSourceEntity, so it can hold any subclass, such as
        /// EpitopeBinningColumnSourceEntity.
        /// </summary>
        public CurveSourceEntity SelectedMetadataSource { get; set; }
        public LegendPlacementLocationEnumDal LegendPlacementLocation { get; set; }
    }
}
