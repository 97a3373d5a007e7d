using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.ChartSettings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EpitopeBinning
{
    /// <summary>
    /// Bin chart view state. Public setters are needed for deserialization.
    /// </summary>
    public class EpitopeBinningBinChartEntity
    {
        // required for user setting infrastructure (deserialisation requires a public set, see CommonSerializationService.Deserialize)
        public bool IsConnectionLayerVisible { get; set; }

        // required for user setting infrastructure (deserialisation requires a public set, see CommonSerializationService.Deserialize)
        public bool IsTagLayerVisible { get; set; }

        // required for user setting infrastructure (deserialisation requires a public set, see CommonSerializationService.Deserialize)
        public bool IsToggleSelection { get; set; }

        // required for user setting infrastructure (deserialisation requires a public set, see CommonSerializationService.Deserialize)
        public BinChartAntibodyOrderDal AntibodyOrder { get; set; }

        // required for user setting infrastructure (deserialisation requires a public set, see CommonSerializationService.Deserialize)
        public CurveSourceEntity SelectedMetadataSource { get; set; }
        /// <summary>
        /// Unlike its neighbours, this has no comment, but it also has a public setter and is
        /// deserialized the same way.
        /// </summary>
        public LegendPlacementLocationEnumDal LegendPlacementLocation { get; set; }
    }
}
