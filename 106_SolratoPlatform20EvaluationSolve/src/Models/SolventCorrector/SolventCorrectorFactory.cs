/*
 * Chooses a corrector from the model's curves that match the run, cycle, channel and flow cell,
 * using the nearest curve before the cycle and the nearest after it.
 */
using System;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.SolventCorrectionEditor.Models.SolventCorrector
{
	public static class SolventCorrectorFactory
	{
		public static ISolventCorrector Create(SolventCorrectionModel model, Guid run, CycleModel cycle, int channel, FlowCellType flowCell)
		{
			var solventCorrections = model.SolventCorrectionCurves.Where(sc => sc.IsCorrectionFor(run, cycle, channel, flowCell)).ToList();

			// A curve at exactly this cycle number is neither previous nor next, so it is not
			// used.
			var previousCorrection = solventCorrections.Where(sc => sc.CycleNumber < cycle.CycleNumber).OrderBy(sc => sc.CycleNumber).LastOrDefault();
			var nextCorrection = solventCorrections.Where(sc => sc.CycleNumber > cycle.CycleNumber).OrderBy(sc => sc.CycleNumber).FirstOrDefault();

			if (previousCorrection == null && nextCorrection == null)
				return null;

			// With curves at cycles 3 and 9, cycle 12 has only a previous curve (9), so a
			// SingleCurveCorrector is built on it.
			if (previousCorrection == null || nextCorrection == null)
				return new SingleCurveCorrector(previousCorrection ?? nextCorrection, model.ExtrapolationRange);

			return new WeightedCorrector(previousCorrection, nextCorrection, model.ExtrapolationRange);
		}
	}
}
