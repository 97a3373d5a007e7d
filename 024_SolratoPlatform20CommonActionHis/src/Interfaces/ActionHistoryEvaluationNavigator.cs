/*
 * Mirrors the Control navigator for the Evaluation side. Evaluation items and plain items open in
 * place with Open. Control items go to StartAnotherApplication with the Control application type.
 * The install check is forwarded unchanged.
 */
using Solrato.Platform20.Common.SecurityManagement.Navigation;

namespace Solrato.Platform20.Common.ActionHistory.Interfaces
{
    public class ActionHistoryEvaluationNavigator : IActionHistoryNavigator
    {
        private INavigator _navigator;

        public ActionHistoryEvaluationNavigator(INavigator navigator)
        {
            _navigator = navigator;
        }

        public void NavigateToEvaluationItem(NavigationTarget itemType, System.Guid itemId)
        {
            _navigator.Open(itemType, itemId);
        }

        /// <summary>
        /// Control items are handed to the Control application along with the item type and id,
        /// instead of being opened here.
        /// </summary>
        public void NavigateToControlItem(NavigationTarget itemType, System.Guid itemId)
        {
            _navigator.StartAnotherApplication(SolratoInsightApplicationType.Control, itemType, itemId);
        }

        public void NavigateToItem(NavigationTarget itemType, System.Guid itemId)
        {
            _navigator.Open(itemType, itemId);
        }

        public bool IsApplicationInstalled(SolratoInsightApplicationType applicationType)
        {
            return _navigator.IsAnotherApplicationInstalled(applicationType);
        }
    }
}
