/*
 * Named PLA settings entry with lower and upper limits and its list of PLA results.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot.CurveAnalysis
{
	public class PlaSettingsModelEntity
	{
		public double LowerLimit { get; set; }
		public double UpperLimit { get; set; }
		public string Name { get; set; }
		public List<PlaResultModelEntity> Results { get; set; }

		/// <summary>
		/// Limits start as NaN, meaning unset rather than 0; the name and the result list start
		/// empty, not null.
		/// </summary>
		public PlaSettingsModelEntity()
		{
			Name = "";
			LowerLimit = double.NaN;
			UpperLimit = double.NaN;
			Results = new List<PlaResultModelEntity>();
		}
	}
}
