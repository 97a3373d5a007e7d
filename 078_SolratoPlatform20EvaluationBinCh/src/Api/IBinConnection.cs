using System.ComponentModel;
using System.Windows.Input;

namespace Solrato.Platform20.Evaluation.BinChart.Api
{
    /// <summary>
    /// Represents a visual connection between two Forks/Divisions identifiable by their IDs.
    /// Connections have visual properties, optional tooltip and clipboard text, and executable command
    /// when connection is selected
    /// </summary>
    public interface IBinConnection : INotifyPropertyChanged
    {
        /// <summary>
        /// The connection begins at the marker of one group (e.g. fork or division) and ends at the marker of another group.
        /// This is the Id of the starting group
        /// </summary>
        int StartId { get; }

        /// <summary>
        /// The connection ends at the marker of one group (e.g. division). This is the Id of the stopping group
        /// </summary>
        int StopId { get; }

        /// <summary>
        /// The connections can display a text with further explanation what does the link represent.
        /// This text is displayed as tooltip when the mouse hovers a connection
        /// </summary>
        string ToolTip { get; }

        /// <summary>
        /// Depending on the value of this property, the link is drawn with or without an arrow
        /// </summary>
        ConnectionDirection Direction { get; }

        /// <summary>
        /// The relationship between two IDs can be weak or strong. The connection is rendered differently
        /// depending on the strength of the relationship
        /// </summary>
        ConnectionWeight Weight { get; }

        /// <summary>
        /// The connection can be selected by checking this property. Selected connection may trigger some user action
        /// represented by the Command
        /// </summary>
        bool IsSelected { get; }

        /// <summary>
        /// An optional action triggered when the connection is selected (using click or pressing Enter while in focus)
        /// </summary>
        ICommand Command { get; }
    }
}
