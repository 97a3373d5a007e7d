/*
 * Stores the bin chart options of an epitope binning evaluation: layer visibility, selection
 * toggling, antibody order, legend position and the metadata column shown.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.ChartSettings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EpitopeBinning
{
    public class EpitopeBinningBinChartEntity
    {
        public bool IsConnectionLayerVisible { get; set; }

        public bool IsTagLayerVisible { get; set; }

        public bool IsToggleSelection { get; set; }

        public BinChartAntibodyOrderDal AntibodyOrder { get; set; }

        /// <summary>
        /// Base CurveSourceEntity type, so subclasses such as EpitopeBinningColumnSourceEntity fit
        /// here.
        /// </summary>
        public CurveSourceEntity SelectedMetadataSource { get; set; }

        public LegendPlacementLocationEnumDal LegendPlacementLocation { get; set; }
    }
}
