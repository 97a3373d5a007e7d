/*
 * Maps the chart-ranges callback interface onto an IChartRangesUpdater. Each notification goes
 * straight through, with its arguments unchanged, and the handler keeps no state of its own.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.ViewModels;
using Solrato.Platform20.Evaluation.SensorgramPresentation.ViewModels.Updaters;

namespace Solrato.Platform20.Evaluation.SensorgramPresentation.ViewModels.CallbackHandlers
{
	public sealed class SensorgramChartRangesCallbackHandler : ISensorgramChartRangesCallback
	{
		private readonly IChartRangesUpdater _chartRangesUpdater;

		public SensorgramChartRangesCallbackHandler(IChartRangesUpdater chartRangesUpdater)
		{
			_chartRangesUpdater = chartRangesUpdater;
		}

		/// <summary>
		/// The curves collection is passed on as received, so the updater decides which curves'
		/// ranges to recompute. An empty collection is not filtered out here.
		/// </summary>
		void ISensorgramChartRangesCallback.RemoveRangesChanged(IReadOnlyCollection<ICurveModel> curves)
		{
			_chartRangesUpdater.UpdateChartRanges(curves);
		}

		void ISensorgramChartRangesCallback.RemoveRangesActivatedOrDeactivated()
		{
			_chartRangesUpdater.RemoveRangesActivatedOrDeactivated();
		}
	}
}
