/*
 * Widens an element's automation children with peers found in its visual tree. GetChildrenCore
 * starts from the base list, or an empty list when that is null, and appends tree peers not
 * already present. GetChildPeers walks down each branch and stops at the first element that yields
 * a peer. Elements without a peer are looked through to their descendants.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Media;

namespace Solrato.Platform20.Common.Resources.Controls
{
    public sealed class GenericAutomationPeer : UIElementAutomationPeer
    {
        public GenericAutomationPeer(UIElement owner)
            : base(owner)
        {
        }

        protected override List<AutomationPeer> GetChildrenCore()
        {
            var children = base.GetChildrenCore();
            if (children == null)
            {
                children = new List<AutomationPeer>();
            }
            foreach (var peer in GetChildPeers(Owner))
            {
                // Keeps a peer the base list already reported from appearing twice.
                if (!children.Contains(peer))
                {
                    children.Add(peer);
                }
            }
            return children;
        }

        private List<AutomationPeer> GetChildPeers(UIElement element)
        {
            var peerList = new List<AutomationPeer>();
            for (var i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
            {
                var uiElement = VisualTreeHelper.GetChild(element, i) as UIElement;
                if (uiElement == null)
                {
                    continue;
                }
                var peer = CreatePeerForElement(uiElement);
                // An element with a peer stands for its whole subtree, so the walk does not go
                // deeper.
                if (peer != null)
                {
                    peerList.Add(peer);
                }
                else
                {
                    // Without a peer, the element is skipped and its children are searched
                    // instead.
                    peerList.AddRange(GetChildPeers(uiElement));
                }
            }

            return peerList;
        }
    }
}
