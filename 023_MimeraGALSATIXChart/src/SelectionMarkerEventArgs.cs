/*
 * Provides two selection marker shapes, a rectangle and an ellipse, built from a
 * SelectionMarkerStyle. Also holds the event arguments that carry a marker's new position.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Shapes;

namespace Mimera.GALSATIX.Chart
{
    [SuppressMessage ("Microsoft.Maintainability", "CA1501:AvoidExcessiveInheritance", Justification = "Maintaining existing behavior")]
    internal class BoxSelectionMarker : SelectionMarkerGeometry
    {
        #region Methods
        /// <summary>
        /// Fills the shape with the style's Brush and outlines it with its Pen's brush. No size or
        /// position is set here, so the caller lays the shape out.
        /// </summary>
        internal override Shape GetGeometryVisual(SelectionMarkerStyle style)
        {
            // A null style is logged before the ArgumentNullException is thrown.
            if(style == null)
            {
                LoggerProvider.Logger.Error("Selection marker style should not be null");
                throw new ArgumentNullException("style");
            }
         
            // Setting IsHitTestVisible to false lets mouse input pass through the marker to the
            // elements beneath it.
            return new Rectangle { Fill = style.Brush, Stroke = style.Pen.Brush, IsHitTestVisible = false };
        }
        #endregion Methods
    }

    internal class EllipseSelectionMarker : SelectionMarkerGeometry
    {
        #region Methods
        internal override Shape GetGeometryVisual(SelectionMarkerStyle style)
        {
            // Same fill, stroke and pass-through hit testing as the box marker; only the outline
            // is elliptical.
            return new Ellipse { Fill = style.Brush, Stroke = style.Pen.Brush, IsHitTestVisible = false };
        }
        #endregion Methods
    }


    /// <summary>
    /// This class holds the SelectionMarkerEventArgs values.
    /// </summary>
    public class SelectionMarkerEventArgs : EventArgs
    {
        #region Fields
        readonly private Point newPosition;
        #endregion Fields

        #region Constructors

        public SelectionMarkerEventArgs(Point newPosition)
        {
            this.newPosition = newPosition;
        }
        #endregion Constructors

        #region PublicProperties

        public Point NewPosition
        {
            get
            {
                return newPosition;
            }
        }
        #endregion PublicProperties
    }
}
