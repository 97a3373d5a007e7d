/*
 * Viewbox whose automation peer is a GenericAutomationPeer wrapping the control, created whenever
 * WPF asks for one.
 */
using System.Windows.Automation.Peers;
using System.Windows.Controls;

namespace Solrato.Platform20.Common.Resources.Controls
{
    public sealed class ViewboxWithAutomationSupport : Viewbox
    {
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new GenericAutomationPeer(this);
        }
    }
}
