/*
 * Exposes the bin-chart name mapper and the bin-chart metadata provider as a single interface that
 * forwards calls to them. EpitopeBinningResultMapper.UpdateResults calls ClearAntibodyMaps, then
 * Add once per curve, then UpdateMetadata, so metadata is refreshed only after the full set of
 * curves is registered.
 */
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.BinChart;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models
{
    public class EpitopeBinningNameToCurvesMapper : IEpitopeBinningNameToCurvesMapper
    {
        private readonly BinChartNameToMetadataMapper _nameToMetadataMapper;
        private readonly IBinChartMetadataProvider _metadataProvider ; 

        public EpitopeBinningNameToCurvesMapper(BinChartNameToMetadataMapper nameToMetadataMapper, IBinChartMetadataProvider metadataProvider)
        {
            _nameToMetadataMapper = nameToMetadataMapper;
            _metadataProvider = metadataProvider;
        }

        /// <summary>
        /// When called from the result mapper, these names already carry any duplicate suffix such
        /// as " (2)".
        /// </summary>
        public void Add(string firstOriginalAntibodyName, string secondOriginalAntibodyName, ICurveModel curve)
        {
            _nameToMetadataMapper.Add(firstOriginalAntibodyName, secondOriginalAntibodyName, curve);
        }

        public void ClearAntibodyMaps()
        {
            _nameToMetadataMapper.ClearAntibodyMaps();
        }

        public void UpdateMetadata()
        {
            _metadataProvider.UpdateMetadata();
        }
    }
}
