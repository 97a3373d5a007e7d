/*
 * Describes one visual style of a chart element: outline pen, fill brush and visibility, plus a
 * change notification.
 */
#region Using directives

using System;
using System.Windows.Media;

#endregion

#pragma warning disable CS1591
namespace Mimera.GALSATIX.Chart
{
    public interface IElementStyle
    {
        #region Defination(s)

        Pen Pen
        {
            get;
            set;
        }

        Brush Brush
        {
            get;
            set;
        }

        bool Visibility
        {
            get;
            set;
        }

        #endregion

        #region Event(s)

        /// <summary>
        /// Listeners can react to changes in pen, brush or visibility.
        /// </summary>
        event EventHandler<StyleChangedEventArgs> PropertyChanged;

        #endregion
    }
}
