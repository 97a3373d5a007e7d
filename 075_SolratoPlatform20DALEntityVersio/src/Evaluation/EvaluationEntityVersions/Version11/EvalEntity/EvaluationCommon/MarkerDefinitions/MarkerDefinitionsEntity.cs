/*
 * Holds the list of marker definitions, which is null until a caller assigns one.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.MarkerDefinitions
{
    public class MarkerDefinitionsEntity
    {
        public List<MarkerDefinitionEntity> MarkerDefinitionEntities { get; set; }
    }
}
