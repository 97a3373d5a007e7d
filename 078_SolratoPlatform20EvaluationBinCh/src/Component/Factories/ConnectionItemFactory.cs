/*
 * Lazily turns each connection into a ConnectionItem by finding the first group item whose Id
 * equals the connection's StartId and the first whose Id equals its StopId. Connections with
 * either end missing are skipped, which includes ends on gap groups because those have no group
 * item.
 */
using Solrato.Platform20.Evaluation.BinChart.Api;
using Solrato.Platform20.Evaluation.BinChart.Component.DataItems;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Evaluation.BinChart.Component.Factories
{
    internal static class ConnectionItemFactory
    {
        public static IEnumerable<ConnectionItem> Create(IReadOnlyCollection<GroupItem> groupItems, IReadOnlyCollection<IBinConnection> connections)
        {
            foreach (IBinConnection connection in connections)
            {
                // Linear search for each end, so the cost grows with groups times connections.
                GroupItem start = groupItems.FirstOrDefault(g => Equals(g.Id, connection.StartId));
                GroupItem stop = groupItems.FirstOrDefault(g => Equals(g.Id, connection.StopId));

                if (start != null && stop != null)
                    yield return new ConnectionItem {StartGroup = start, StopGroup = stop, BinConnection = connection};
            }
        }
    }
}
