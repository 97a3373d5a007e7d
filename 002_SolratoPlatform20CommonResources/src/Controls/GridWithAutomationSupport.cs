/*
 * A Grid whose GenericAutomationPeer exposes peers found in its visual tree to UI automation.
 */
using System.Windows.Automation.Peers;
using System.Windows.Controls;

namespace Solrato.Platform20.Common.Resources.Controls
{
    public sealed class GridWithAutomationSupport : Grid
    {
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new GenericAutomationPeer(this);
        }
    }
}
