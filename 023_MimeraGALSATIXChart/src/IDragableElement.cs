/*
 * Contract for chart elements that can be dragged, resized or rotated.
 */
#region Using directives

using System.Windows;

#endregion

namespace Mimera.GALSATIX.Chart
{
    internal interface IDragableElement
    {
        #region Defination(s)

        bool CanDrag
        {
            get;
            set;
        }

        bool CanResize
        {
            get;
            set;
        }

        bool CanRotate
        {
            get;
            set;
        }

        #endregion

        #region Method(s)

        /// <summary>
        /// Takes a proposed position and returns the point the element may move to.
        /// </summary>
        Point GetNextValidPoint(Point proposedPoint);

        #endregion
    }
}
