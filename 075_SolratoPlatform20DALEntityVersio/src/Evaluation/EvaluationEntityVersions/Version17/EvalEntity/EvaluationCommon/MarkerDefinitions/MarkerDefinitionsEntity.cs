/*
 * Holds a list of marker definitions, which is null until assigned.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.MarkerDefinitions {
    public class MarkerDefinitionsEntity {
        public List<MarkerDefinitionEntity> MarkerDefinitionEntities { get; set; }
    }
}
