/*
 * Groups marker definitions in one list, which stays null until assigned.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.MarkerDefinitions
{
    public class MarkerDefinitionsEntity
    {
        public List<MarkerDefinitionEntity> MarkerDefinitionEntities { get; set; }
    }
}
