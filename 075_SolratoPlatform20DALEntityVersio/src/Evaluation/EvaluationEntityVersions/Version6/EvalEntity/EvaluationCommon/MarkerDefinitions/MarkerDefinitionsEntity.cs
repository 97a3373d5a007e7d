/*
 * Wraps the list of marker definitions; the list is null until assigned.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.MarkerDefinitions
{
    public class MarkerDefinitionsEntity
    {
        public List<MarkerDefinitionEntity> MarkerDefinitionEntities { get; set; }
    }
}
