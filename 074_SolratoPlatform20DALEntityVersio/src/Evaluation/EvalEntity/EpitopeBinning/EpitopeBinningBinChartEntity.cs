/*
 * Bin chart view state: visibility of the connection and tag layers, toggle selection, antibody
 * order, the curve source chosen for metadata and the legend location. All are auto-properties
 * without initializers, so the booleans start false.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.ChartSettings;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EpitopeBinning
{
    public class EpitopeBinningBinChartEntity
    {
        public bool IsConnectionLayerVisible { get; set; }

        public bool IsTagLayerVisible { get; set; }

        public bool IsToggleSelection { get; set; }

        public BinChartAntibodyOrderDal AntibodyOrder { get; set; }

        public CurveSourceEntity SelectedMetadataSource { get; set; }

        public LegendPlacementLocationEnumDal LegendPlacementLocation { get; set; }
    }
}
