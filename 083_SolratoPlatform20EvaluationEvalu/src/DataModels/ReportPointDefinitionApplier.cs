/*
 * Recomputes each curve's report points from its injection models and XY values through the
 * injected generator, then clears and refills the curve's existing ReportPoints collection in
 * place.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels {
	public class ReportPointDefinitionApplier : IReportPointDefinitionApplier {
		private readonly IReportPointGenerator _reportPointGenerator;

		public ReportPointDefinitionApplier(IReportPointGenerator reportPointGenerator) {
			_reportPointGenerator = reportPointGenerator;
		}

		public void ApplyReportPointDefinitions(IEnumerable<ICurveDataModel> curves) {
			foreach (var curve in curves) {
				var updatedReportPoints = _reportPointGenerator.Execute(curve.InjectionModels, curve.XyValues);

				// Generation runs before Clear, so if Execute throws, the curve keeps its old
				// points.
				curve.ReportPoints.Clear();
				updatedReportPoints.ForEach(rp => curve.ReportPoints.Add(rp));
			}
		}
	}
}
