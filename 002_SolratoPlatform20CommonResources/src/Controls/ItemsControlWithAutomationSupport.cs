/*
 * An items control whose only change is returning a GenericAutomationPeer for itself to UI
 * Automation.
 */
using System.Windows.Automation.Peers;
using System.Windows.Controls;
namespace Solrato.Platform20.Common.Resources.Controls {
    public sealed class ItemsControlWithAutomationSupport : ItemsControl {
        protected override AutomationPeer OnCreateAutomationPeer() {
            return new GenericAutomationPeer(this);
        }
    }
}
