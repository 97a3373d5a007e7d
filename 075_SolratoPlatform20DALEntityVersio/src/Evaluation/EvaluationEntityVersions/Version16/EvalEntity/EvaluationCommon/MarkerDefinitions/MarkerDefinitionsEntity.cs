/*
 * Holds the list of marker definitions; no constructor creates the list, so it starts null.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.MarkerDefinitions
{
    public class MarkerDefinitionsEntity
    {
        public List<MarkerDefinitionEntity> MarkerDefinitionEntities { get; set; }
    }
}
