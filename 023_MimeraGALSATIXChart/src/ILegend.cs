#region Using directives

using System;
using System.Collections.Generic;

#endregion

namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    /// This enum lists the legend placement locations available
    /// </summary>
    public enum LegendPlacementLocation
    {
        /// <summary>
        /// Legend will be placed on the Left Panel
        /// </summary>
        Left,

        /// <summary>
        /// Legend will be placed on the Right Panel
        /// </summary>
        Right,

        /// <summary>
        /// Legend will be placed on the Top panel, above the chart
        /// </summary>
        Top,

        /// <summary>
        /// Legend will be placed on the Bottom panel, below the chart
        /// </summary>
        Bottom,

        /// <summary>
        /// Legend will be hidden by default. 
        /// </summary>
        Hidden
    };

    /// <summary>
    /// Holds the legend items for all curves and controls where the legend panel is placed.
    /// </summary>
    public interface ILegend
    {
        #region Defination(s)

        /// <summary>
        /// Gets or sets the legend placement.
        /// This will allow placement of the legend on one of the panels like Left, Right, Top or Bottom
        /// </summary>
        LegendPlacementLocation PlacementLocation
        {
            get;
            set;
        }

        #endregion

        #region Method(s)

        void AddLegendItem(ILegendItem item);

        /// <summary>
        /// Returns false when the item is not held by this legend.
        /// </summary>
        bool RemoveLegendItem(ILegendItem item);

        void HideLegendItem(ILegendItem item);

        /// <summary>
        /// Returns a List, so callers may get either a snapshot or the live collection; don't
        /// change it expecting the legend to follow.
        /// </summary>
        List<ILegendItem> GetAllLegendItems();

        #endregion

        #region Event(s)

        /// <summary>
        /// Changing fires before the placement is applied and Changed fires after.
        /// </summary>
        event EventHandler<LegendPlacementChangedEventArgs> LegendPlacementLocationChanged;
        event EventHandler<LegendPlacementChangingEventArgs> LegendPlacementLocationChanging;

        #endregion
    }

    /// <summary>
    /// Internal view of the legend that adds clearing and disposal for the chart that owns it.
    /// </summary>
    internal interface ILegendInternal : ILegend, IChartElement, IDisposable
    {
        void ClearAll();
    }
}
