using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.HeatMap.CellMetadata
{
    /// <summary>
    /// Gives the current curves; may give null.
    /// </summary>
    public delegate IEnumerable<ICurveModel> CurveModelProviderFunction();

    /// <summary>
    /// Gives the table columns the heat map metadata can be taken from.
    /// </summary>
    public delegate IEnumerable<CurveSourceColumnModel> TableColumnProviderFunction();
}
