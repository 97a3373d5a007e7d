using System;
using System.Windows;
using System.Collections.Generic;
#pragma warning disable CS1591
namespace Mimera.GALSATIX.Chart.Data
{
    /// <summary>
    /// This class represent the collection of Curve Points
    /// </summary>
    internal interface ICurvePoint
    {
        #region Defination(s)

        /// <summary>
        /// Gets the <b>Count</b> of the Points in the <b>Curve</b>.
        /// </summary>
        int Count
        {
            // The count can change between reading it and using an index if another thread edits
            // the points.
            get;
        }

        /// <summary>
        /// Gets the <b>Point</b> from <b>CurvePoint</b> in a particular location given by index
        /// </summary>
        /// <param name="index">An integer that referneces the position within the curve points</param>
        /// <returns>Returns a <b>Point</b> referenced by the index.</returns>
        Point this[int index]
        {
            // Read-only indexer; points are changed only through the methods below.
            get;
        }

        #endregion

        #region Method(s)

        /// <summary>
        /// Adds the specified <b>Point</b> to the end of the points of the <b>Curve</b>.
        /// </summary>
        /// <param name="point">The point to add.</param>
        void Add(Point point);

        /// <summary>
        /// Adds the specified <b>Points</b> to the end of the points of the <b>Curve</b>.
        /// </summary>
        /// <param name="points">Vector of points to add.</param>
        void AddRange(IList<Point> points);

        /// <summary>
        /// Removes the specified <b>Point</b> from the <b>Curve</b> points.
        /// </summary>
        /// /// <param name="point">The point to remove from <b>Curve</b></param>
        /// <returns>True if operation successful else false</returns>
        bool Remove(Point point);

        /// <summary>
        /// Removes the point at the specified index from the <b>Curve</b> points.
        /// </summary>
        /// /// <param name="index">Index of the point to be removed from the <b>Curve</b></param>
        /// <returns>void</returns>
        void RemoveAt(int index);

        /// <summary>
        /// Gets the specified point value.
        /// </summary>
        /// <param name="index">Index of the point.</param>
        /// <returns>Makes a copy of the <b>Point</b> at the given index.</returns>
        Point GetPoint(int index);

        /// <summary>
        /// Finds the specified <b>Point</b> and Sets the location <b>Index</b> accordingly <br></br>
        /// The return value is Index of the Point in the Curve Points (Zero being first.)
        /// </summary>
        /// /// <param name="point">The point to be located in <b>Curve</b></param>
        /// <returns>Index of the point to be located in <b>curve</b></returns>
        int IndexOf(Point point);

        /// <summary>
        /// This method will reorders the points present in the curve. 
        /// This is a blocking function.
        /// </summary>
        /// <returns>void</returns>            
        void ReOrder();

        /// <summary>
        /// This methods makes a copy of existing points present in the curve.
        /// </summary>
        /// <returns>Copy of Points present in <b>Curve</b></returns>
        IList<Point> GetClone();

        /// <summary>
        /// This clears the points.
        /// </summary>
        void Clear();
        #endregion
    }
}
#pragma warning restore CS1591
