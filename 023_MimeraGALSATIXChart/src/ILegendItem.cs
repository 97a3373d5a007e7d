#region Using directives

using System;
using System.Windows;
using System.ComponentModel;

#endregion

#pragma warning disable CS1591
namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    /// This enum specifies the legend type
    /// </summary>
    public enum LegendType
    {
        /// <summary>
        /// Default legend type
        /// </summary>
        Default,

        /// <summary>
        /// Custom legend type
        /// </summary>
        Custom,

        /// <summary>
        /// No legend
        /// </summary>
        None
    }

    /// <summary>
    /// A legend item is tied to one curve through ParentCurve and must be disposed.
    /// </summary>
    public interface ILegendItem : INotifyPropertyChanged, IDisposable
    {
        #region Defination(s)

        /// <summary>
        /// Gets the input curve's legend type.
        /// </summary>
        LegendType Type
        {
            get;
        }

        /// <summary>
        /// Gets or sets the Legend Name
        /// </summary>
        string Name
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the FrameworkElement of this <see cref="ILegendItem"/>
        /// </summary>
        FrameworkElement Graphics
        {
            get;
        }

        /// <summary>
        /// Gets the parent curve of this <see cref="ILegendItem"/>
        /// </summary>
        ICurveBase ParentCurve
        {
            get;
        }

        /// <summary>
        /// Gets or sets the visibility of the legend item
        /// </summary>
        bool Visibility
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the selection state of the legend item
        /// </summary>
        bool IsSelected
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the highlight state of the legend item
        /// </summary>
        bool IsHighlighted
        {
            get;
            set;
        }

        #endregion

        #region Method(s)

        /// <summary>
        /// Call this method to update legend according to curve state
        /// </summary>
        void UpdateLegend();

        #endregion

        #region Event(s)

        /// <summary>
        /// Each action has an -ing event raised before it and an -ed event raised after it.
        /// </summary>
        event EventHandler<LegendItemMouseEventArgs> LegendItemSelecting; 
        event EventHandler<LegendItemMouseEventArgs> LegendItemSelected;       
        event EventHandler<LegendItemMouseEventArgs> LegendItemHighlighting;
        event EventHandler<LegendItemMouseEventArgs> LegendItemHighlighted;

        #endregion
    }
}
