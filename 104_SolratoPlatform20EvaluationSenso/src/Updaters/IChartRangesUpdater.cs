/*
 * Declares two chart range operations: one takes a read-only collection of curve models, the other
 * takes no arguments.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.SensorgramPresentation.ViewModels.Updaters
{
	public interface IChartRangesUpdater
	{
		void UpdateChartRanges(IReadOnlyCollection<ICurveModel> curves);
		void RemoveRangesActivatedOrDeactivated();
	}
}
