/*
 * Configures HeatMapFilterer with two filters: None copies the sorted antibodies unchanged, and
 * RemoveEmptyRowsAndColumns keeps only antibodies that appear in an interaction whose blocking is
 * not NoData.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.HeatMap.Sorting;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.HeatMap.Filtering
{
    /// <summary>
    /// Epitope Binning heat map filtering behavior.
    /// </summary>
    public class EpitopeBinningHeatMapFilterer : HeatMapFilterer
    {
        /// <summary>
        /// `first` chooses whether the interaction's First (true) or Second (false) antibody
        /// counts; any other filter type fails the dictionary lookup in HeatMapFilterer.Filter.
        /// </summary>
        public EpitopeBinningHeatMapFilterer(bool first) : base(new Dictionary<HeatMapFilterType, IHeatMapFilter>
        {
            { HeatMapFilterType.None, new NoFiltering() },
            { HeatMapFilterType.RemoveEmptyRowsAndColumns, new RemoveEmptyRowColumnFilter(first)}
        })
        {
        }
    }
}
