using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.Resources.Behaviors;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationChart
{
	/// <summary>
	/// The view model base for a chart.
	/// </summary>
	public abstract class EvaluationChartBaseViewModel : ValidationBase
	{
		private LegendViewModel _legend = new LegendViewModel();
		private ChartSelectionMode _selectionMode;
		private List<ICalculatedCurve> _calculatedCurves = new List<ICalculatedCurve>();
		private List<IChartBoundary> _boundaryLines = new List<IChartBoundary>();

		/// <summary>
		/// Represents the copy and save options that are visible through the right click menu on the chart.
		/// </summary>
		public ChartClipboardViewModel ChartClipboardViewModel { get; }

		/// <summary>
		/// The settings for the chart.
		/// </summary>
		public ChartSettingsViewModel ChartSettings { get; }

		/// <summary>
		/// Manages the display and text of both the caption and unit of an applicable chart (X line)
		/// </summary>
		public ChartCaptionViewModel CaptionViewModel { get; }

		/// <summary>
		/// The left axis view model.
		/// </summary>
		public ChartAxisViewModel LeftAxis { get; } = new ChartAxisViewModel();

		/// <summary>
		/// The bottom axis view model.
		/// </summary>
		public ChartAxisViewModel BottomAxis { get; } = new ChartAxisViewModel();

		/// <summary>
		/// The clipboard behavior that controls whether or not the chart is exportable.
		/// </summary>
		public ClipboardActions ChartClipboard { get; } = new ClipboardActions();

		/// <summary>
		/// The legend view model.
		/// </summary>
		public virtual LegendViewModel Legend
		{
			get => _legend;
			set => SetAndRaise(value, () => Legend, ref _legend);
		}

		/// <summary>
		/// Determines the selection mode of the chart as Clickable, Selectable, or NotSelectable.
		/// </summary>
		public ChartSelectionMode SelectionMode
		{
			get { return _selectionMode; }
			set { SetAndRaise(value, () => SelectionMode, ref _selectionMode); }
		}

		/// <summary>
		/// Calculated curves are any curves that are created from information in existing curves. An example
		/// would be the maximum curve and minimum curve lines that surround the centered curve in the Overlays report plot.
		/// </summary>
		[SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Required by view.")]
		public List<ICalculatedCurve> CalculatedCurves
		{
			get { return _calculatedCurves; }
			set { SetAndRaise(value, () => CalculatedCurves, ref _calculatedCurves); }
		}

		/// <summary>
		/// Threshold lines that can be added to a chart. Each chart can maintain its own unique set of threshold lines.
		/// </summary>
		[SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Required by view.")]
		public virtual List<IChartBoundary> BoundaryLines
		{
			get { return _boundaryLines; }
			set { SetAndRaise(value, () => BoundaryLines, ref _boundaryLines); }
		}

		/// <summary>
		/// Protected constructor.
		/// </summary>
		/// <param name="chartSettings"></param>
		/// <param name="captionViewModel"></param>
		protected EvaluationChartBaseViewModel(ChartSettingsViewModel chartSettings, ChartCaptionViewModel captionViewModel)
		{
			ChartSettings = chartSettings;
			CaptionViewModel = captionViewModel;
			// The clipboard view model wraps this chart's own ClipboardActions, so its copy and
			// save commands act on this chart only.
			ChartClipboardViewModel = new ChartClipboardViewModel(ChartClipboard);
		}

		/// <summary>
		/// Adds a threshold line to the chart.
		/// </summary>
		/// <param name="indicator">The threshold line to be added to the chart.</param>
		public void AddReferenceLine(IChartBoundary indicator)
		{
			// A new list is assigned instead of adding in place so the setter raises a change and
			// the view rebinds; adding to the list directly would not be noticed. Duplicates are
			// allowed.
			var newList = new List<IChartBoundary>(BoundaryLines) { indicator };
			BoundaryLines = newList;
		}

		/// <summary>
		/// Remove a threshold line from the chart.
		/// </summary>
		/// <param name="indicator">The threshold line to remove from the chart.</param>
		public void RemoveReferenceLine(IChartBoundary indicator)
		{
			var newList = new List<IChartBoundary>(BoundaryLines);
			// Removes only the first equal entry; an absent line leaves the content unchanged but
			// a change is still raised.
			newList.Remove(indicator);
			BoundaryLines = newList;
		}

		/// <summary>
		/// Remove all threshold lines from the chart.
		/// </summary>
		public void RemoveAllReferenceLines()
		{
			// Always raises a change, even when the list was already empty.
			BoundaryLines = new List<IChartBoundary>();
		}
	}
}
