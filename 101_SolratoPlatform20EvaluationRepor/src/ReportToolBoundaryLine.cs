/*
 * A fixed chart boundary line, horizontal or vertical, with a colour, position and tooltip,
 * exposed to the chart through IChartBoundary. It has no readings, reports dragging as disabled
 * and is always visible; setting IsDragging and calling PositionUpdated do nothing. The second
 * constructor also sets Shape from a dash-style name.
 */
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.PropertyChangedSupport;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using System;

namespace Solrato.Platform20.Evaluation.ReportToolPresentation.ViewModels
{
    public class ReportToolBoundaryLine : PropertyChangedNotifier, IChartBoundary
    {
        public Brush Color { get; }
        public bool Horizontal { get; }
        public IEnumerable<IChartBoundaryReading> Readings { get; } = Enumerable.Empty<IChartBoundaryReading>();
        public double Position { get; set; }
        public string Tooltip { get; }
        public bool IsMouseDragEnabled => false;
        public bool IsDragging { set { } }
        public bool Visible => true;
        public double DummyPositionForUpdate { get; set; }
        public ChartCurveShape Shape { get; set; }

        public ReportToolBoundaryLine(double position, Brush color, bool horizontal, string tooltip )
        {
            Position = position;
            Color = color;
            Horizontal = horizontal;
            Tooltip = tooltip;
        }
        public ReportToolBoundaryLine(double position, Brush color, bool horizontal, string tooltip , string dashstyles)
        {
            // Shape is set only for names matching a DashStyles property: "Dash" gives
            // MediumDistanceDashed, while "SolidWithMarker" is not a DashStyles property, so Shape
            // keeps its default.
            var check = Array.Find(typeof(DashStyles).GetProperties(), s => s.Name == dashstyles) ;
            Position = position;
            Color = color;
            Horizontal = horizontal;
            Tooltip = tooltip;
            if (check != null)
                Shape = GetDashStyle(dashstyles);
        }


        /// <summary>
        /// Dash, DashDot and SolidWithMarker map to their own shapes; any other name, including
        /// "Solid" or "Dot", gives Line.
        /// </summary>
        public static ChartCurveShape GetDashStyle(string dashstyles)
        {
            switch (dashstyles)
            {
                case "Dash":
                    return ChartCurveShape.MediumDistanceDashed;
                case "DashDot":
                    return ChartCurveShape.LargeDistanceDashed;
                case "SolidWithMarker":
                    return ChartCurveShape.LineWithMarker;
            }
            return ChartCurveShape.Line;
        }

        public void PositionUpdated()
        { }
    }
}
