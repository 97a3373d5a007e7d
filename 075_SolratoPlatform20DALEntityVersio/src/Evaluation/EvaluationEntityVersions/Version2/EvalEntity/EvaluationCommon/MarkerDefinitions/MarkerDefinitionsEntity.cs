using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.MarkerDefinitions
{
    /// <summary>
    /// This entity describes all intended marker definitions and describes
    /// the association with sensorgram curves
    /// </summary>
    public class MarkerDefinitionsEntity
    {
        /// <summary>
        /// Gets or sets the list of marker definitions
        /// </summary>
        public List<MarkerDefinitionEntity> MarkerDefinitionEntities { get; set; }
    }
}
