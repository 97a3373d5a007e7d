/*
 * Contract for the bin chart's antibody labels. The chosen antibody side and metadata column
 * decide which label and index each antibody name gets. The three UpdateMetadata overloads take a
 * new side, a new column, or neither.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.BinChart
{
    /// <summary>
    /// Gives the bin chart metadata label and index of each antibody.
    /// </summary>
    public interface IBinChartMetadataProvider
    {
        BinChartAntibodyOrder AntibodyOrder { get; }
        CurveSourceColumnModel SelectedMetadataSource { get; }
        IReadOnlyCollection<BinChartMetadataAndIndex> AllMetadataAndIndex { get; }
        BinChartMetadataAndIndex GetMetadataAndIndex(string antibodyName);
        void InitiateToDefaultSelectedMetadataSource();
        void UpdateMetadata(BinChartAntibodyOrder antibodyOrder);
        void UpdateMetadata(CurveSourceColumnModel selectedMetadataSource);
        void UpdateMetadata();
    }
}
