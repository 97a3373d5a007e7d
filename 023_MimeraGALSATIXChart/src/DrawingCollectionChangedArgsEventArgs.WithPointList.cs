using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;

namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    /// Handler type for DrawingCollectionChange event.
    /// </summary>
    /// <param name="sender">Sender object.</param>
    /// <param name="e">Argument containing element collection being changed.</param>
    public delegate void DrawingCollectionChanged(object sender, DrawingCollectionChangedArgsEventArgs e);

    /// <summary>
    /// Event Argument For ChartDataCollection Change in PointsList collection
    /// </summary>
    public class DrawingCollectionChangedArgsEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DrawingCollectionChangedArgsEventArgs"/> class.
        /// </summary>
        /// <param name="newPointList">The newPointsList collection.</param>
        public DrawingCollectionChangedArgsEventArgs(IList newPointList)
        {
            // The list is stored as given, without a copy, so later changes to it are visible
            // through NewPointsList.
            NewPointsList = newPointList;
        }
        /// <summary>
        /// Gets the point collection.
        /// </summary>
        /// <value>NewPoints List</value>
        public IList NewPointsList { get; private set; }
    }
}
