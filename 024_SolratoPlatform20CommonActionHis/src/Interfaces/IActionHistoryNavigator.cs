/*
 * Lets action-history code open an item without knowing which application it runs in. Each
 * implementation decides which item kind opens in place and which starts another application.
 */
using Solrato.Platform20.Common.SecurityManagement.Navigation;

namespace Solrato.Platform20.Common.ActionHistory.Interfaces
{
    public interface IActionHistoryNavigator
    {
        void NavigateToControlItem(NavigationTarget itemType, System.Guid itemId);

        void NavigateToEvaluationItem(NavigationTarget itemType, System.Guid itemId);

        void NavigateToItem(NavigationTarget itemType, System.Guid itemId);

        bool IsApplicationInstalled(SolratoInsightApplicationType applicationType);
    }
}
