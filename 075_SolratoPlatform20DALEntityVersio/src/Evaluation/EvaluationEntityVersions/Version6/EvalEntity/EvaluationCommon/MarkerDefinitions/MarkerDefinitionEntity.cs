/*
 * Defines one marker by Guid key, name, description and type, and can copy itself.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.MarkerDefinitions
{
    public class MarkerDefinitionEntity
    {
        public Guid Key { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public MarkerDefinitionEntityType MarkerDefinitionType { get; set; }

        /// <summary>
        /// Makes a shallow copy, which here is independent of the source because every field is a
        /// Guid, a string or an enum.
        /// </summary>
        public MarkerDefinitionEntity Clone()
        {
            return (MarkerDefinitionEntity)this.MemberwiseClone();
        }
    }
}
