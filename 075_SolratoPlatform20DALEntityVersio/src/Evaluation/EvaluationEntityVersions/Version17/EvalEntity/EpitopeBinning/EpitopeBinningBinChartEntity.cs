using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.ChartSettings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EpitopeBinning
{
    /// <summary>
    /// Represents the entity for epitope binning bin chart.
    /// </summary>
    public class EpitopeBinningBinChartEntity
    {
        /// <summary>
        /// Gets or sets a value indicating whether the connection layer is visible.
        /// </summary>
        public bool IsConnectionLayerVisible { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the tag layer is visible.
        /// </summary>
        public bool IsTagLayerVisible { get; set; }

        /// <summary>
        /// Gets or sets a value indicating that the current selected item should only toggle.
        /// </summary>
        public bool IsToggleSelection { get; set; }

        /// <summary>
        /// Gets or sets the binner chart ordering element.
        /// </summary>
        public BinChartAntibodyOrderDal AntibodyOrder { get; set; }

        /// <summary>
        /// Gets or sets the selected metadata source.
        /// </summary>
        public CurveSourceEntity SelectedMetadataSource { get; set; }

        /// <summary>
        /// Gets or sets the legend placement location.
        /// </summary>
        public LegendPlacementLocationEnumDal LegendPlacementLocation { get; set; }
    }
}
