using Solrato.Platform20.Evaluation.EvaluationManagement.Table;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.BinChart
{
    /// <summary>
    /// The stored choice of antibody side and metadata column of the bin chart.
    /// </summary>
    public interface IBinChartMetadataSelectionModel
    {
        BinChartAntibodyOrder AntibodyOrder { get; set; }
        CurveSourceColumnModel SelectedMetadataSource { get; set; }
    }
}
