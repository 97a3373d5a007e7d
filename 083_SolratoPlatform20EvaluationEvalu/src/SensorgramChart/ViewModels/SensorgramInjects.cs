/*
 * Builds the green injection markers drawn on the sensorgram chart. Apply replaces the chart's
 * InjectionMarkers list: it is empty when injections are hidden, otherwise it holds every curve's
 * markers flattened together. For each injection of a curve, up to three markers are made (start,
 * end and dissociation end), placed at the event time and the curve's interpolated response. An
 * event with no time, or with a NaN interpolated value, gets no marker. Excluded curves contribute
 * nothing unless excluded data is being shown.
 */
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.ViewModel;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Solrato.Platform20.Common.CurveMath;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.Styles.BrushesAndCommon;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.Alignments;


namespace Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.ViewModels
{
	/// <summary>
	///     Injection Markers are created and submitted to SensorgramChartViewModel.
	/// </summary>
	public class SensorgramInjects : ISensorgramCurveAdorner
	{
		private static readonly SolidColorBrush InjectColor = ChartColors.GetBrushFromColor(ChartColor.Green);
		private readonly SensorgramChartSettingsModel _model;
		private readonly IShowHideMarkersCallback _showHideMarkersCallback;

		public SensorgramInjects(SensorgramChartSettingsModel model, IShowHideMarkersCallback showHideMarkersCallback)
		{
			_model = model;
			_showHideMarkersCallback = showHideMarkersCallback;
		}

		public void Apply(SensorgramChartViewModel chart, IEnumerable<ICurveModel> curves)
		{
			// ToList runs the lazy InjectMarkers iterators at once, so the chart gets a fixed list
			// built from the current show/hide state.
			chart.InjectionMarkers = _model.IsInjectionsShown ? curves.SelectMany(InjectMarkers).ToList() : new List<IChartPoint>();
		}


		/// <summary>
		/// This is an iterator, so nothing runs until it is enumerated, including the excluded-data
		/// check. For each injection, markers come out in the order start, end, dissociation end.
		/// </summary>
		public IEnumerable<IChartPoint> InjectMarkers(ICurveModel curveModel)
		{
			if (curveModel.Markers.Excluded && !_showHideMarkersCallback.IsExcludedDataShown)
			{
				yield break;
			}

			var xyValues = curveModel.XyValues;
			foreach (var injectionType in curveModel.Injections.InjectionTypeAndIndexAndSubIndexModels)
			{
				var startMarker = CreateInjectionEventMarker(InjectionEvent.Start, curveModel, injectionType, xyValues);
				if (startMarker != null)
				{
					yield return startMarker;
				}

				var stopMarker = CreateInjectionEventMarker(InjectionEvent.End, curveModel, injectionType, xyValues);
				if (stopMarker != null)
				{
					yield return stopMarker;
				}

				var dissociationEndMarker = CreateInjectionEventMarker(InjectionEvent.DissociationEnd, curveModel, injectionType, xyValues);
				if (dissociationEndMarker != null)
				{
					yield return dissociationEndMarker;
				}
			}
		}


		/// <summary>
		/// Returns null instead of throwing when the injection has no time for this event or the
		/// curve has no usable y there. InjectMarkers drops those nulls.
		/// </summary>
		private static InjectionMarker CreateInjectionEventMarker(InjectionEvent eventType,
			ICurveModel curveModel,
			InjectionTypeAndIndexAndSubIndexModel injectionType,
			XyValues xyValues)
		{
			var time = EventTime(eventType, injectionType, curveModel.Injections);
			if (time == null)
			{
				return null;
			}

			// The time is narrowed to float only for the interpolation; the marker's x keeps the
			// full double time.
			var y = xyValues.CalculateInterpolatedYIgnoringNan((float)time.Value);
			if (double.IsNaN(y))
			{
				return null;
			}

			var point = new Point(time.Value, y);
			return new InjectionMarker(point, InjectColor, CreateTooltip(injectionType, eventType));
		}


		private static string CreateTooltip(InjectionTypeAndIndexAndSubIndexModel injectionType, InjectionEvent eventType)
		{
			return InjectionDisplayName.Create(injectionType.InjectionType,
				eventType, injectionType.InjectionTypeAndIndexModel.Index, injectionType.SubInjectionIndex, injectionType.HasMultipleSubInjections);
		}


		/// <summary>
		/// Maps each event kind to its lookup on InjectionsModel. Any other InjectionEvent value
		/// returns null, which makes CreateInjectionEventMarker skip it.
		/// </summary>
		public static double? EventTime(InjectionEvent eventType, InjectionTypeAndIndexAndSubIndexModel injectionType, InjectionsModel injections)
		{
			switch (eventType)
			{
				case InjectionEvent.Start:
					return injections.InjectionStartTime(injectionType);
				case InjectionEvent.End:
					return injections.InjectionStopTime(injectionType);
				case InjectionEvent.DissociationEnd:
					return injections.InjectionDissociationEndTime(injectionType);
				default:
					return default(double?);
			}
		}


		/// <summary>
		/// A chart point with fixed behaviour: always visible, never selectable, no label, and the
		/// injection-marker shape. Only its position, brush and tooltip differ between markers.
		/// </summary>
		internal class InjectionMarker : PropertyChangedNotifier, IChartPoint
		{
			public Point Point { get; }
			public string Tooltip { get; }
			public bool Visible => true;
			public bool IsSelectable => false;
			public Brush Color { get; }
			public ChartPointShape Shape => ChartPointShape.InjectionMarker;
			public IChartLabel Label { get; } = NoLabel.NoLabelInstance;


			public InjectionMarker(Point position, Brush color, string tooltip)
			{
				Point = position;
				Color = color;
				Tooltip = tooltip;
			}
		}
	}
}
