/*
 * Root view model of the control chart. It owns one AxisData for each side axis, the axis objects,
 * the legend, the section markers, the events, the title, the drag mode and the zooming state. The
 * constructor creates both rulers with the same callback, so their limits come from one source. It
 * then registers both rulers as boundary lines of the left axis. ChartTitleVisible has no storage
 * of its own and is derived from the title text.
 */
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.PropertyChangedSupport;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Solrato.Platform20.Control.Chart.ViewModels
{
    /// <summary>
    /// Viewmodel to encompass a T100 sensorgram control chart.
    /// </summary>
    public class ControlChartViewModel : PropertyChangedNotifier
    {
        /// <summary>
        /// These are get-only, so the two AxisData instances last as long as this view model; only
        /// their contents change.
        /// </summary>
        public AxisData LeftAxisData { get; } = new AxisData();
        public AxisData RightAxisData { get; } = new AxisData();
        /// <summary>
        /// Stays null until a legend is assigned.
        /// </summary>
        private ControlChartLegendViewModel _legend;
        public IChartAxis LeftAxis { get; set; }
        public IChartAxis BottomAxis { get; set; }
        public IChartAxis RightAxis { get; set; }

        private List<IChartSectionMarker> _sectionMarkers = new List<IChartSectionMarker>();
        private List<IChartEvent> _events = new List<IChartEvent>();
        private string _chartTitleText;
        /// <summary>
        /// Drag mode defaults to none: only draggable items such as the rulers move.
        /// </summary>
        private ChartDragMode _dragMode = ChartDragMode.None;
        private ChartZooming _zooming = new ChartZooming();

        public ControlChartViewModel(IChartRulerCallback callback)
        {
            // Both rulers share this callback for their limits and movement notifications.
            AlignmentRuler = new AlignmentRuler(callback);
            ResponseRuler = new ResponseRuler(callback);

            // Both rulers are placed in the left axis boundary list. If a caller later replaces
            // LeftAxisData.BoundaryLines, they leave that list, while AlignmentRuler and
            // ResponseRuler still return them.
            LeftAxisData.BoundaryLines = new List<IChartBoundary> { AlignmentRuler, ResponseRuler };
        }

        public ControlChartLegendViewModel Legend
        {
            get { return _legend; }
            set { SetAndRaise(value, () => Legend, ref _legend); }
        }

        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification="View model")]
        public List<IChartSectionMarker> SectionMarkers
        {
            get { return _sectionMarkers; }
            set { SetAndRaise(value, () => SectionMarkers, ref _sectionMarkers); }
        }

        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification="View model")]
        public List<IChartEvent> Events
        {
            get { return _events; }
            set { SetAndRaise(value, () => Events, ref _events); }
        }

        public bool ChartTitleVisible
        {
            // Both null and empty text count as no title.
            get { return !string.IsNullOrEmpty(_chartTitleText); }
        }

        public string ChartTitleText
        {
            get { return _chartTitleText; }
            set
            {
                // Assigning an equal value raises no events.
                if (_chartTitleText == value) return;
                _chartTitleText = value;
                RaisePropertyChanged(() => ChartTitleText);
                // ChartTitleVisible has no setter, so its change is raised here alongside the
                // title.
                RaisePropertyChanged(() => ChartTitleVisible);
            }
        }

        public ChartDragMode DragMode
        {
            get { return _dragMode; }
            set { SetAndRaise(value, () => DragMode, ref _dragMode); }
        }

        public ChartZooming Zooming
        {
            get { return _zooming; }
            set { SetAndRaise(value, () => Zooming, ref _zooming); }
        }

        public AlignmentRuler AlignmentRuler { get; }

        public ResponseRuler ResponseRuler { get; }
    }
}
