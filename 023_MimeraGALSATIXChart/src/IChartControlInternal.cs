using System.Windows.Media.Effects;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.Windows;
using System.Windows.Controls;

namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    /// Internal interface for chart control.
    /// </summary>
    internal interface IChartControlInternal : IChartControl
    {
        #region Propeties

        /// <summary>
        /// Gets or sets the base most panel class for complete chart.
        /// </summary>
        Canvas ChartBaseCanvas { get; set; }

        /// <summary>
        /// Gets or sets a value to indicate whether drawing should happen or not.
        /// </summary>
        bool StopDrawing { get; set; }

        /// <summary>
        /// Gets or sets the main grid panel to handle all the chart panel.
        /// </summary>
        Grid ChartDrawingMainGrid { get; set; }

        /// <summary>
        /// Gets or set the back panel for all the chart element that needs rendering.
        /// </summary>
        Canvas ChartBackCanvas { get; set; }

        /// <summary>
        /// Gets or sets panel for Top Legend.
        /// </summary>
        Panel TopLegendPanel { get; set; }

        /// <summary>
        /// Gets or sets panel for Bottom Legend.
        /// </summary>
        Panel BottomLegendPanel { get; set; }

        /// <summary>
        /// Gets or sets panel for Left Legend.
        /// </summary>
        Panel LeftLegendPanel { get; set; }

        /// <summary>
        /// Gets or sets panel for Right Legend.
        /// </summary>
        Panel RightLegendPanel { get; set; }

        /// <summary>
        /// Gets or sets border for Top Legend.
        /// </summary>
        Border TopLegendBorder { get; set; }

        /// <summary>
        /// Gets or sets border for Bottom Legend.
        /// </summary>
        Border BottomLegendBorder { get; set; }

        /// <summary>
        /// Gets or sets border for Left Legend.
        /// </summary>
        Border LeftLegendBorder { get; set; }

        /// <summary>
        /// Gets or sets border for Right Legend.
        /// </summary>
        Border RightLegendBorder { get; set; }

        /// <summary>
        /// Gets and sets the left label 
        /// </summary>
        TextBlock LeftAxisLabel { get; set; }

        /// <summary>
        /// Gets and sets the right label
        /// </summary>
        TextBlock RightAxisLabel { get; set; }

        /// <summary>
        /// Gets and sets the top left label
        /// </summary>
        TextBlock TopLeftAxisLabel { get; set; }

        /// <summary>
        /// Gets and sets the top right label
        /// </summary>
        TextBlock TopRightAxisLabel { get; set; }

        /// <summary>
        /// Gets and sets the bottom left label
        /// </summary>
        TextBlock BottomLeftAxisLabel { get; set; }

        /// <summary>
        /// Gets and sets the bottom right label
        /// </summary>
        TextBlock BottomRightAxisLabel { get; set; }

        /// <summary>
        /// Gets and sets the bottom label
        /// </summary>
        TextBlock BottomAxisLabel { get; set; }

        /// <summary>
        /// Gets and sets the top label
        /// </summary>
        TextBlock TopAxisLabel { get; set; }

        /// <summary>
        /// Gets and sets the top left right axis  label
        /// </summary>
        TextBlock TopLeftAxisRightLabel { get; set; }

        /// <summary>
        /// Gets and sets the top right left axis label
        /// </summary>
        TextBlock TopRightAxisLeftLabel { get; set; }

        /// <summary>
        /// Gets and sets the right label panel
        /// </summary>
        Panel RightLabelPanel { get; set; }

        /// <summary>
        /// Gets and sets the left label panel
        /// </summary>
        Panel LeftLabelPanel { get; set; }

        /// <summary>
        /// Gets and sets the top label panel
        /// </summary>
        Panel TopLabelPanel { get; set; }

        /// <summary>
        /// Gets and sets the bottom label panel
        /// </summary>
        Panel BottomLabelPanel { get; set; }

        /// <summary>
        /// Clears common between all four legend panel and the chart.
        /// </summary>
        void ClearAllLegendPanel();

        /// <summary>
        /// Hide all the border for the legend in various panel.
        /// </summary>
        void HideAllLegendBorder();

        /// <summary>
        /// Updates the legend for the given location.
        /// </summary>
        /// <param name="location">The location for what the update is to be done.</param>
        void UpdateLegend(LegendPlacementLocation location);

        #endregion
    }
}
