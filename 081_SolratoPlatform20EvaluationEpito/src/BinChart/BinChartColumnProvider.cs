/*
 * Exposes the current curve-source columns of an epitope binning table model through
 * IBinChartColumnProvider.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.Table;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.BinChart
{
    public class BinChartColumnProvider : IBinChartColumnProvider
    {
        private readonly EpitopeBinningTableModel _tableModel;

        /// <summary>
        /// This is not a snapshot: each read forwards to the model, so later changes to the model's
        /// columns show up here.
        /// </summary>
        public IReadOnlyCollection<CurveSourceColumnModel> CurrentColumns => _tableModel.CurrentColumns;

        public BinChartColumnProvider(EpitopeBinningTableModel tableModel)
        {
            _tableModel = tableModel;
        }
    }
}
