/*
 * Named group of EC50 results.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot.CurveAnalysis
{
	public class Ec50GroupEntity
	{
		public string Name { get; set; }
		public List<Ec50ResultModelEntity> Results { get; set; }

		/// <summary>
		/// Starts with an empty name and an empty list, never null, so callers can add results
		/// straight away.
		/// </summary>
		public Ec50GroupEntity()
		{
			Name = "";
			Results = new List<Ec50ResultModelEntity>();
		}
	}
}
