/*
 * Gives UI automation the scroll bars inside a data grid's template alongside the grid itself. The
 * child list holds a peer for each ScrollBar found anywhere in the owner's visual tree, followed
 * by a standard DataGridAutomationPeer for the owner.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace Solrato.Platform20.Common.Resources.Controls
{
    public sealed class DataGridScrollSupportAutomationPeer : UIElementAutomationPeer
    {
        public DataGridScrollSupportAutomationPeer(ItemsControl owner) : base(owner) { }

        protected override AutomationControlType GetAutomationControlTypeCore()
        {
            return AutomationControlType.Custom;
        }

        protected override List<AutomationPeer> GetChildrenCore()
        {
            var peerList = new List<AutomationPeer>();
            var uiElements = GetChildUiElements(Owner);
            // Scroll bars come first in the list, in depth-first visual-tree order.
            peerList.AddRange(uiElements.Where(x => x is ScrollBar).Select(CreatePeerForElement));
            // A new DataGridAutomationPeer is created on each call.
            peerList.Add(new DataGridAutomationPeer(Owner as DataGrid));
            return peerList;
        }

        /// <summary>
        /// Collects descendants depth-first, listing each element before its own children.
        /// Non-UIElement visuals are skipped along with everything beneath them.
        /// </summary>
        private List<UIElement> GetChildUiElements(UIElement element)
        {
            var uiElementList = new List<UIElement>();
            for (var i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
            {
                var uiElement = VisualTreeHelper.GetChild(element, i) as UIElement;
                if (uiElement == null)
                {
                    continue;
                }
                uiElementList.Add(uiElement);
                uiElementList.AddRange(GetChildUiElements(uiElement));
            }
            return uiElementList;
        }
    }
}
