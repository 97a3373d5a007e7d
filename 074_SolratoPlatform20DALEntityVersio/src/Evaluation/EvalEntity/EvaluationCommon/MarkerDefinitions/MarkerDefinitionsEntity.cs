/*
 * Holds the list of marker definitions, which is null until set.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.MarkerDefinitions
{
	public class MarkerDefinitionsEntity
	{
		public List<MarkerDefinitionEntity> MarkerDefinitionEntities { get; set; }
	}
}
