/*
 * Immutable result of the preferred source provider: a suggested metadata column and the antibody
 * order it goes with. The column is null when no columns exist.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.Table;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.BinChart
{
    public class BinChartPreferredSourceAndOrder
    {
        public CurveSourceColumnModel MetadataSource { get; }

        public BinChartAntibodyOrder AntibodyOrder { get; }

        public BinChartPreferredSourceAndOrder(CurveSourceColumnModel metadataSource, BinChartAntibodyOrder antibodyOrder)
        {
            MetadataSource = metadataSource;
            AntibodyOrder = antibodyOrder;
        }
    }
}
