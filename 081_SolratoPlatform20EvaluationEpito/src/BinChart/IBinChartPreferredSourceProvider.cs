using Solrato.Platform20.Evaluation.EvaluationManagement.Table;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.BinChart
{
    /// <summary>
    /// Picks the metadata column the bin chart starts with.
    /// </summary>
    public interface IBinChartPreferredSourceProvider
    {
        BinChartPreferredSourceAndOrder GetPreferredSourceAndOrder();
        CurveSourceColumnModel GetPreferredSourceForOrder(BinChartAntibodyOrder antibodyOrder);
    }
}
