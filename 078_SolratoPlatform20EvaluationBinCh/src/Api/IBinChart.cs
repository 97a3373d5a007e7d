using System.Collections.Generic;
using Solrato.Platform20.Common.Resources.Behaviors;

namespace Solrato.Platform20.Evaluation.BinChart.Api
{
    /// <summary>
    /// Visualization for Binning processes. The chart can accommodate many groups, with arbitrary number of
    /// sectors. The sectors arrangement in each group is defined by the algorithm, particular sector can be
    /// labeled with special markers, Connections among different sectors will be rendered as lines or curves
    /// </summary>
    public interface IBinChart
    {
        /// <summary>
        /// Every group arranges different arrangement of sectors. Each solution has a number of groups
        /// </summary>
        IReadOnlyCollection<IBinGroup> Groups { get; }
        /// <summary>
        /// Connections among sectors of different groups, rendered as lines or curves
        /// </summary>
        IReadOnlyCollection<IBinConnection> Connections { get; }
        /// <summary>
        /// Markers for all distinct sectors are visible or hidden depending
        /// on this property
        /// </summary>
        bool IsMarkerLayerVisible { get; }
        /// <summary>
        /// Tags for all the groups are visible or hidden depending on this property
        /// </summary>
        bool IsTagLayerVisible { get; }
        /// <summary>
        /// Connections between sectors are visible or hidden depending on this property
        /// </summary>
        bool IsConnectionLayerVisible { get; }
        /// <summary>
        /// Selection of sectors is visible or hidden depending on this property
        /// </summary>
        bool IsSelectionVisible { get; }
        /// <summary>
        /// Some elements can be copied to Windows clipboard as text
        /// </summary>
        ClipboardActions ClipboardActions { get; }
        /// <summary>
        /// The chart has optional legend, which will be visible depending on this object content
        /// </summary>
        IBinLegend Legend { get; }
    }
}
