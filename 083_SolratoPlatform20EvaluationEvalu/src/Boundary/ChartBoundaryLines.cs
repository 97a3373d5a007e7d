/*
 * Keeps a chart's horizontal reference lines in step with the active boundaries of the selected
 * groups. UpdateLines disposes the previous connectors, then creates one ReferenceLineConnector
 * for each active boundary. Each connector adds a BoundaryLine to the chart and listens to that
 * line's position changes, so dragging the line writes the new position back to its boundary. The
 * connectors are also handed to the boundary view model as callbacks. Dispose removes every line
 * and detaches every handler.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.Styles.BrushesAndCommon;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationChart;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Boundary
{
    public class ChartBoundaryLines
    {
        private readonly IBoundaryLineViewModel _boundaries;
        private readonly IGroupSelector _groupSelection;
        private readonly EvaluationChartBaseViewModel _chart;
        private readonly IGxPFeature _gxPFeature;
        private readonly List<ReferenceLineConnector> _connectors = new List<ReferenceLineConnector>();

        public ChartBoundaryLines(
            IBoundaryLineViewModel boundaries, 
            IGroupSelector groupSelection, 
            EvaluationChartBaseViewModel chart, 
            IGxPFeature gxPFeature)
        {
            _boundaries = boundaries;
            _groupSelection = groupSelection;
            _chart = chart;
            _gxPFeature = gxPFeature;
            UpdateLines();
        }

        public void UpdateLines()
        {
            ClearConnectors();
            
            // If ActiveBoundaries returns null, no lines are created and the callback list below
            // becomes empty.
            _boundaries.ActiveBoundaries(_groupSelection.SelectedItems())?.ForEach(b => { _connectors.Add(CreateLineConnector(b)); });
            
            // This list is replaced with a new read-only list on each update, so the view model
            // does not keep connectors that were disposed above.
            _boundaries.ReferenceLineConnectorCallback =
                _connectors.Cast<IReferenceLineConnectorCallback>().ToList().AsReadOnly();
        }

        private ReferenceLineConnector CreateLineConnector(IBoundaryViewModel b)
        {
            // Dragging is enabled only while the GxP feature is unlocked. The lock state is read
            // only here, so a change takes effect at the next UpdateLines.
            return new ReferenceLineConnector(new BoundaryLine(!_gxPFeature.IsLocked), b, _chart);
        }

        public void Dispose()
        {
            ClearConnectors();
        }

        private void ClearConnectors()
        {
            // Each connector detaches its handler and removes its line from the chart before the
            // list is emptied.
            _connectors.ForEach(c => { c.Dispose(); });

            _connectors.Clear();
        }

        private class ReferenceLineConnector : IReferenceLineConnectorCallback
        {
            private readonly BoundaryLine _refLine;
            private readonly IBoundaryViewModel _boundary;
            private readonly EvaluationChartBaseViewModel _chart;

            public ReferenceLineConnector(BoundaryLine refLine, IBoundaryViewModel boundary,
                EvaluationChartBaseViewModel chart)
            {
                _refLine = refLine;
                _refLine.Tooltip = boundary.GroupName;
                _boundary = boundary;
                _chart = chart;
                // The first position is set without raising PositionChanged, and before the
                // handler is attached, so placing the line does not write back to the boundary.
                UpdateAfterResponseChanged();
                _chart.AddReferenceLine(refLine);
                _refLine.PositionChanged += UpdateResponse;
            }

            public void UpdateAfterResponseChanged()
            {
                var isActive = _boundary.IsActive;
                // The line is hidden when the boundary is inactive or has no response; in those
                // cases the position is left as it was.
                _refLine.Visible = isActive && _boundary.Response.HasValue;

                if (!isActive)
                    return;
                if (_boundary.Response == null)
                    return;
                _refLine.SetPositionWithoutInvoke(_boundary.Response.Value);
            }

            private void UpdateResponse(object o, System.EventArgs eventArgs)
            {
                // Only visible lines write back. If the boundary rejects the new position, the
                // line snaps back to the current response without raising PositionChanged, so this
                // handler is not entered again; a null response leaves the line where it was
                // dragged.
                if (_refLine.Visible && !_boundary.SetResponseFromReferenceLine(_refLine.Position))
                    _refLine.SetPositionWithoutInvoke(_boundary.Response);
            }

            public void Dispose()
            {
                _refLine.PositionChanged -= UpdateResponse;
                _chart.RemoveReferenceLine(_refLine);
            }
        }
    }

    /// <summary>
    /// A chart reference line that is always horizontal, drawn as a line in the reference-line
    /// colour.
    /// </summary>
    public class BoundaryLine : PropertyChangedNotifier, IChartBoundary
    {
        public bool Horizontal { get { return true; } }
        public Brush Color { get { return ChartColors.ReferenceLine; } }
        public string Tooltip { get; set; }
        public bool Visible { get; set; }
        public void PositionUpdated()
        {
            
        }

        public double DummyPositionForUpdate { get; set; }

        public ChartCurveShape Shape
        {
            get { return ChartCurveShape.Line; }
        }

        public event System.EventHandler<System.EventArgs> PositionChanged;

        private double _position;

        public double Position
        {
            get { return _position; }
            set
            {
                // Every set raises both PropertyChanged and PositionChanged, even when the value
                // is unchanged.
                _position = value;
                RaisePropertyChanged(() => Position);
                PositionChanged?.Invoke(this, System.EventArgs.Empty);
            }
        }

        /// <summary>
        /// Updates the displayed position without raising PositionChanged; a null value changes
        /// nothing.
        /// </summary>
        public void SetPositionWithoutInvoke(double? value)
        {
            if (value == null)
                return;
            _position = value.Value;
            RaisePropertyChanged(() => Position);
        }

        public bool IsMouseDragEnabled { get; }

        public BoundaryLine(bool isMouseDragEnabled)
        {
            IsMouseDragEnabled = isMouseDragEnabled;
        }
    }
}
