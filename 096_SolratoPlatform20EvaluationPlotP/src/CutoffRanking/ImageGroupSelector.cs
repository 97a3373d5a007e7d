using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.Boundary;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CutoffRanking
{
    /// <summary>
    /// A wrapper around group selector. We don't want the ranking service managing group selection (invisible group
    /// selector and sending selection requests), but information about group selection must be transferred to
    /// this service when the evaluation is invoked.
    /// It turned out that when collecting group selection from the used ranking, we have to
    /// pretend there is no selection. This way if any group had been selected in this ranking,
    /// this information would not leak outside of the ranking.
    /// </summary>
    internal class ImageGroupSelector : IGroupSelector
    {
        private readonly IGroupSelector _groupSelector;

        public IEnumerable<CurveGroupModel> Groups => _groupSelector.Groups;

        public ImageGroupSelector(
            IGroupSelector groupSelector
        )
        {
            _groupSelector = groupSelector;
        }

        /// <summary>
        /// Intentionally empty. Requests are dropped so a selection made inside this ranking never
        /// reaches the wrapped selector.
        /// </summary>
        public void RequestSelection(CurveGroupModel group)
        {
            // When collecting group selection from the used ranking, we have to pretend there is no selection.
            // This way if any group had been selected in this ranking, this information would not leak outside of
            // the ranking.
        }

        public IEnumerable<CurveGroupModel> SelectedItems()
        {
            return _groupSelector.SelectedItems();
        }
    }
}
