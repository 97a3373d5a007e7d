/*
 * A tab control whose only change is returning a GenericAutomationPeer for itself to UI
 * Automation.
 */
using System.Windows.Automation.Peers;
using System.Windows.Controls;
namespace Solrato.Platform20.Common.Resources.Controls {
    public sealed class TabControlWithAutomationSupport : TabControl {
        protected override AutomationPeer OnCreateAutomationPeer() {
            return new GenericAutomationPeer(this);
        }
    }
}
