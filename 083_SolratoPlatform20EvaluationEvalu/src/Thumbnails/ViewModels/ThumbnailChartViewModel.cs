/*
 * Holds everything one thumbnail chart draws: three axes, an X range, plain, calculated and XY
 * curves, left and right points, curve ranges, report points and boundary lines, plus the zoom
 * state. Each collection is exposed as a whole list that is replaced rather than edited, so a
 * bound view receives a new reference along with a change notification. The add and remove helpers
 * copy the current list, change the copy and assign it back. CalculateMinMax combines points,
 * boundary lines and curves into one CurveDataBounds for scaling.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationChart;
using Point = System.Windows.Point;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.ViewModels
{
    public class ThumbnailChartViewModel : PropertyChangedNotifier
    {
	    public ChartAxisViewModel XAxis { get; } = new ChartAxisViewModel();
	    public ChartAxisViewModel YAxis { get; } = new ChartAxisViewModel();
        /// <summary>
        /// The right axis starts hidden; the other two keep the ChartAxisViewModel defaults.
        /// </summary>
        public ChartAxisViewModel RightAxis { get; } = new ChartAxisViewModel
	    {
		    Visible = false
	    };

        private ChartZooming _zooming = new ChartZooming();

        private List<IChartCurve> _curves = new List<IChartCurve>();
        private List<ICalculatedCurve> _calculatedCurves = new List<ICalculatedCurve>();
        private List<IXyCurve> _xyCurves = new List<IXyCurve>();
        private List<IChartPoint> _leftPoints = new List<IChartPoint>();
        private List<IChartPoint> _rightPoints = new List<IChartPoint>();
        private double _xMinimum;
        private double _xMaximum;
        private List<ICurveRange> _curveRanges = new List<ICurveRange>();
        private bool _isRightPointsVisible;

        public IList<IChartReportPoint> _reportPoints = new List<IChartReportPoint>();
        private List<IChartBoundary> _boundaryLines = new List<IChartBoundary>();

	    public double XMinimum
	    {
		    get { return _xMinimum; }
		    set
		    {
			    // Both X limits notify on every set, even when the value is unchanged.
			    _xMinimum = value;
                RaisePropertyChanged(() => XMinimum);
		    }
	    }

	    public double XMaximum
	    {
		    get { return _xMaximum; }
		    set
		    {
			    _xMaximum = value;
                RaisePropertyChanged(() => XMaximum);
		    }
	    }

        public ChartZooming Zooming
        {
            get { return _zooming; }
            set { SetAndRaise(value, () => Zooming, ref _zooming); }
        }

        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "View model property.")]
        public List<IChartCurve> Curves
        {
            get { return _curves; }
            set
            {
                _curves = value;
                RaisePropertyChanged(() => Curves);
            }
        }

	    [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "View model property.")]
		public List<ICalculatedCurve> CalculatedCurves
        {
            get { return _calculatedCurves; }
            set
            {
                // SequenceEqual compares element by element, so a new list with the same items in
                // the same order is ignored and raises nothing. A null value throws from
                // SequenceEqual.
                if (_calculatedCurves.SequenceEqual(value)) return;

                _calculatedCurves = value;
                RaisePropertyChanged(() => CalculatedCurves);
            }
        }

	    [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "View model property.")]
		public List<IXyCurve> XyCurves
        {
            get { return _xyCurves; }
            set
            {
                if (_xyCurves.SequenceEqual(value)) return;

                _xyCurves = value;
                RaisePropertyChanged(() => XyCurves);
            }
        }

        public bool IsRightPointsVisible
        {
            get
            {
                return _isRightPointsVisible;
            }
            set
            {
                _isRightPointsVisible = value;
                RaisePropertyChanged(() => IsRightPointsVisible);
	        }
        }

	    [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "View model property.")]
		public List<IChartPoint> LeftPoints
        {
            get { return _leftPoints; }
            set
            {
                _leftPoints = value;
                RaisePropertyChanged(() => LeftPoints);
            }
        }

	    [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "View model property.")]
		public List<IChartPoint> RightPoints
        {
            get { return _rightPoints; }
            set
            {
                _rightPoints = value;
                RaisePropertyChanged(() => RightPoints);
            }
        }

	    [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "View model property.")]
        public List<ICurveRange> CurveRanges
        {
            get { return _curveRanges; }
            set { SetAndRaise(value, () => CurveRanges, ref _curveRanges); }
        }

		[SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "View model property.")]
		public IList<IChartReportPoint> ReportPoints
        {
            get { return _reportPoints; }
            set { SetAndRaise(value, () => ReportPoints, ref _reportPoints); }
        }

		[SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "View model property.")]
        public List<IChartBoundary> BoundaryLines
        {
            get { return _boundaryLines; }
            set { SetAndRaise(value, () => BoundaryLines, ref _boundaryLines); }
        }

	    public void AddReferenceLine(IChartBoundary indicator)
        {
            // A copy is changed and then assigned so that bindings get a new list. The explicit
            // raise repeats the notification, and every reference-line change also resets the zoom
            // through ZoomOutToShowMax.
            var newList = new List<IChartBoundary>(BoundaryLines) { indicator };
            BoundaryLines = newList;
            RaisePropertyChanged(() => BoundaryLines);
            Zooming.ZoomOutToShowMax();
        }

	    public void RemoveReferenceLine(IChartBoundary indicator)
        {
            var newList = new List<IChartBoundary>(BoundaryLines);
            // List.Remove drops only the first matching entry. An absent item leaves the contents
            // unchanged, but a new list is still assigned.
            newList.Remove(indicator);
            BoundaryLines = newList;
            RaisePropertyChanged(() => BoundaryLines);
            Zooming.ZoomOutToShowMax();
        }

	    public void RemoveAllReferenceLines()
        {
            // Clearing assigns a fresh empty list instead of emptying the current one, so any
            // holder of the old list keeps its contents.
            BoundaryLines = new List<IChartBoundary>();
            RaisePropertyChanged(() => BoundaryLines);
            Zooming.ZoomOutToShowMax();
        }

        public void AddCalculatedCurve(ICalculatedCurve calculatedCurve)
        {
            // The longer list never equals the old one, so the setter notifies and the next line
            // notifies a second time. Calculated-curve changes do not touch the zoom.
            var newList = new List<ICalculatedCurve>(CalculatedCurves) { calculatedCurve };
            CalculatedCurves = newList;
            RaisePropertyChanged(() => CalculatedCurves);
        }

        public void RemoveCalculatedCurve(ICalculatedCurve calculatedCurve)
        {
            var newList = new List<ICalculatedCurve>(CalculatedCurves);
            // If the curve is absent, the copy equals the old list and the setter keeps the old
            // instance, yet the explicit raise still fires.
            newList.Remove(calculatedCurve);
            CalculatedCurves = newList;
            RaisePropertyChanged(() => CalculatedCurves);
        }

        public void RemoveAllCalculatedCurves()
        {
            CalculatedCurves = new List<ICalculatedCurve>();
            RaisePropertyChanged(() => CalculatedCurves);
        }

	    public CurveDataBounds CalculateMinMax()
	    {
		    // XyCurves, CurveRanges and ReportPoints are not part of this union, and right points
		    // count even while IsRightPointsVisible is false.
		    return PointBounds()
			    .Union(BoundaryLines.DataBounds())
			    .Union(CurveBounds());
	    }

	    private CurveDataBounds CurveBounds()
	    {
		    // Every plain curve counts, but a calculated curve counts only when AffectsAutoScale
		    // is true.
		    return CurveDataBounds.Union(Curves.Select(c => c.CurveDataBounds))
			    .Union(CurveDataBounds.Union(CalculatedCurves.Where(c => c.AffectsAutoScale)
				    .Select(c => c.CurveDataBounds)));
	    }

	    private CurveDataBounds PointBounds()
        {
		    // Union drops duplicate point objects before their positions are taken.
		    var allPointsToCheck = LeftPoints.Union(RightPoints).Select(p => p.Point).ToList();
            if (allPointsToCheck.Count == 0)
	            return CurveDataBounds.NoBounds;

		    if (allPointsToCheck.Count == 1)
				return new CurveDataBounds(allPointsToCheck.First());

		    // Example: points (1,5) and (3,2) give minX 1, maxX 3, minY 2 and maxY 5. The
		    // constructor takes them in the order minX, minY, maxX, maxY.
		    var minX = allPointsToCheck.Select(p => p.X).Min();
		    var maxX = allPointsToCheck.Select(p => p.X).Max();
		    var minY = allPointsToCheck.Select(p => p.Y).Min();
		    var maxY = allPointsToCheck.Select(p => p.Y).Max();

			return new CurveDataBounds(minX, minY, maxX, maxY);
		}
	}
}
