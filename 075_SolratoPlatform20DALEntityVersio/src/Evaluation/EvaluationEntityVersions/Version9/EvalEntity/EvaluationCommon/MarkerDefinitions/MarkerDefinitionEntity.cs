/*
 * Describes one marker by Guid key, name, description and type, and can return a copy of itself.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.EvaluationCommon.MarkerDefinitions
{
    public class MarkerDefinitionEntity
    {
        /// <summary>
        /// MemberwiseClone makes a shallow copy, which here shares nothing mutable, because the
        /// fields are a Guid, two immutable strings and an enum value.
        /// </summary>
        public MarkerDefinitionEntity Clone()
        {
            return (MarkerDefinitionEntity)MemberwiseClone();
        }
        public Guid Key { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public MarkerDefinitionEntityType MarkerDefinitionType { get; set; }
    }
}
