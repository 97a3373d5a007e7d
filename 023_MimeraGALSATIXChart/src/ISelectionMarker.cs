/*
 * Selection marker contract: bounding rectangle, read-only style, and a position-changed delegate.
 */
#region Using directives

using System.Windows;

#endregion

namespace Mimera.GALSATIX.Chart
{
    #region Delegate(s)

    public delegate void SelectionMarkerPositionChanged(object sender, SelectionMarkerEventArgs e);

    #endregion

    public interface ISelectionMarker
    {
        /// <summary>
        /// Settable, unlike the style, which is read-only.
        /// </summary>
        Rect CurrentLocation
        {
            get;
            set;
        }

        SelectionMarkerStyle SelectionMarkerStyle
        {
            get;
        }
    }
}
