/*
 * Pairs one IBinConnection with its resolved start and stop GroupItem. The remaining properties
 * read straight through to the connection, so BinConnection must be set before they are used.
 */
using Solrato.Platform20.Evaluation.BinChart.Api;
using System.Windows.Input;

namespace Solrato.Platform20.Evaluation.BinChart.Component.DataItems
{
    internal class ConnectionItem
    {
        public GroupItem StartGroup { get; set; }

        public GroupItem StopGroup { get; set; }

        public IBinConnection BinConnection { get; set; }

        public ConnectionDirection Direction => BinConnection.Direction;
        public ConnectionWeight Weight => BinConnection.Weight;
        public string ToolTip => BinConnection.ToolTip;
        public bool IsSelected => BinConnection.IsSelected;
        public ICommand Command => BinConnection.Command;

    }

}
