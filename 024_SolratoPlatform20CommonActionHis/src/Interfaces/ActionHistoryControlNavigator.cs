/*
 * Routes action-history navigation for the Control side through the injected INavigator. Control
 * items and plain items open in place with Open. Evaluation items are passed to
 * StartAnotherApplication with the Evaluation application type. The install check is forwarded
 * unchanged.
 */
using Solrato.Platform20.Common.SecurityManagement.Navigation;

namespace Solrato.Platform20.Common.ActionHistory.Interfaces
{
    public class ActionHistoryControlNavigator : IActionHistoryNavigator
    {
        private INavigator _navigator;

        public ActionHistoryControlNavigator(INavigator navigator)
        {
            _navigator = navigator;
        }

        public void NavigateToControlItem(NavigationTarget itemType, System.Guid itemId)
        {
            _navigator.Open(itemType, itemId);
        }

        /// <summary>
        /// Evaluation items are not opened in place. The navigator starts the Evaluation
        /// application and hands it the item type and id.
        /// </summary>
        public void NavigateToEvaluationItem(NavigationTarget itemType, System.Guid itemId)
        {
            _navigator.StartAnotherApplication(SolratoInsightApplicationType.Evaluation, itemType, itemId);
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
