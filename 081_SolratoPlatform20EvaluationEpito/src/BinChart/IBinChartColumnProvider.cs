using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.BinChart
{
    /// <summary>
    /// The table columns the bin chart metadata can be taken from.
    /// </summary>
    public interface IBinChartColumnProvider
    {
        IReadOnlyCollection<CurveSourceColumnModel> CurrentColumns { get; }
    }
}
