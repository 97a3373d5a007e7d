/*
 * A DataGrid whose automation peer also reports the ScrollBars inside its template.
 */
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Solrato.Platform20.Common.Resources.Controls
{
    public class DataGridWithAutomationSupport : DataGrid
    {
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new DataGridScrollSupportAutomationPeer(this);
        }
    }
}
