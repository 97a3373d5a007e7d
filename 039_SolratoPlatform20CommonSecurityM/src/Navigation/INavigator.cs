using System;

namespace Solrato.Platform20.Common.SecurityManagement.Navigation
{
    /// <summary>
    /// Opens items in this application or starts the other application on an item.
    /// </summary>
    public interface INavigator
    {
        void StartAnotherApplication(SolratoInsightApplicationType applicationType, NavigationTarget itemType, Guid itemId);

        void StartAnotherApplication(SolratoInsightApplicationType applicationType, NavigationTarget itemType, Guid itemId, int itemVersion);

        bool IsAnotherApplicationInstalled(SolratoInsightApplicationType applicationType);

        void Open(NavigationTarget itemType, Guid itemId);

        void Open(NavigationTarget itemType, Guid itemId, int itemVersion);

        event EventHandler OpenFolderItem;
    }
}
