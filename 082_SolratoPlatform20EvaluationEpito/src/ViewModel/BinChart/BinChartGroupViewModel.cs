/*
 * Holds one group of bins for the chart: an id, a label and its sectors, all fixed at
 * construction.
 */
using System.Collections.Generic;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.BinChart.Api;

namespace Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel.BinChart
{
    public class BinChartGroupViewModel : PropertyChangedNotifier, IBinGroup
    {
        public int Id { get; }

        public string Text { get; }

        public IReadOnlyCollection<IBinSector> Sectors { get; }

        public BinChartGroupViewModel(int id, string text, IReadOnlyCollection<IBinSector> sectors)
        {
            Id = id;
            Text = text;
            Sectors = sectors;
        }

        /// <summary>
        /// Yields an empty group: Id stays 0, the text is empty, and the sector list is empty
        /// rather than null.
        /// </summary>
        public BinChartGroupViewModel()
        {
            Text = string.Empty;
            Sectors = new List<IBinSector>();
        }
    }
}
