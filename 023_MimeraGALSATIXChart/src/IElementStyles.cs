/*
 * Groups an element's default, highlight and selection styles, with one change event.
 */
#region Using directives

using System;

#endregion

#pragma warning disable CS1591

namespace Mimera.GALSATIX.Chart
{
    public interface IElementStyles
    {
        #region Defination(s)

        IElementStyle DefaultStyle
        {
            get;
        }

        IElementStyle HighlightStyle
        {
            get;
        }

        IElementStyle SelectionStyle
        {
            get;
        }

        #endregion
        #region Event(s)

        /// <summary>
        /// A plain EventHandler, so listeners get no detail on which style changed.
        /// </summary>
        event EventHandler PropertyChanged;

        #endregion
    }
}
