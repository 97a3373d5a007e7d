/*
 * Describes a fixed, non-draggable, always-visible boundary line for report charts: position,
 * brush, orientation, tooltip and an optional dash shape chosen from a DashStyles name.
 */
using System.Linq;
using System.Reflection;
using System.Windows.Media;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.PropertyChangedSupport;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.ViewModels.ReportTool
{
    public class ReportToolBoundaryLine : PropertyChangedNotifier, IChartBoundary
    {
        public ReportToolBoundaryLine(double position, Brush color, bool horizontal, string tooltip)
        {
            Position = position;
            Color = color;
            Horizontal = horizontal;
            Tooltip = tooltip;
        }

        public ReportToolBoundaryLine(double position, Brush color, bool horizontal, string tooltip,string dashstyles)
        {
            // Reflection checks that the string is the name of a public DashStyles property; if it
            // is not, Shape keeps its default value.
            var propertyInfo = typeof(DashStyles).GetProperties().FirstOrDefault(s => s.Name == dashstyles);
            Position = position;
            Color = color;
            Horizontal = horizontal;
            Tooltip = tooltip;
            if (propertyInfo != null)
            {
                Shape = GetDashStyle(dashstyles);
            }
        }

        public Brush Color { get; }

        public bool Horizontal { get; }

        public double Position { get; set; }

        public string Tooltip { get; }

        /// <summary>
        /// Boundary lines in the report cannot be dragged and are always shown.
        /// </summary>
        public bool IsMouseDragEnabled => false;
        public bool Visible => true;

        public double DummyPositionForUpdate { get; set; }

        public ChartCurveShape Shape { get; set; }

        /// <summary>
        /// Maps a DashStyles name to a curve shape: "Dash" gives MediumDistanceDashed, "DashDot"
        /// gives LargeDistanceDashed, and any other name, such as "Dot", gives Line.
        /// </summary>
        private ChartCurveShape GetDashStyle(string dashstyles)
        {

            switch (dashstyles)
            {
                case "Dash":
                    return ChartCurveShape.MediumDistanceDashed;
                case "DashDot":
                    return ChartCurveShape.LargeDistanceDashed;
                default:
                    return ChartCurveShape.Line;
            }
        }

        public void PositionUpdated()
        {
        }
    }
}
