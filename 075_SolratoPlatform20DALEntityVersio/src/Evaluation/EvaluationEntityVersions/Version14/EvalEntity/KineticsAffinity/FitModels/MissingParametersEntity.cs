/*
 * Lists by name the parameters a fit reports missing, split by whether they appear in the initial
 * values table.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.KineticsAffinity.FitModels
{
	public class MissingParametersEntity
	{
		public List<string> ParametersInInitialValuesTable { get; set; }
		public List<string> ParametersNotInInitialValuesTable { get; set; }
	}
}
