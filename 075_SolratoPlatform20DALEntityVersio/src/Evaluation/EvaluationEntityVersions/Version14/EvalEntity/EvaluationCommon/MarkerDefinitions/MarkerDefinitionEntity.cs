/*
 * Defines a marker by its Guid key, name, description and definition type.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.MarkerDefinitions
{
    public class MarkerDefinitionEntity
    {
        public Guid Key { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }        
        public MarkerDefinitionEntityType MarkerDefinitionType { get; set; }

        /// <summary>
        /// Returns a shallow copy made by MemberwiseClone: every field is copied as it stands, and
        /// no member is cloned in depth.
        /// </summary>
        public MarkerDefinitionEntity Clone()
        {
            return (MarkerDefinitionEntity)MemberwiseClone();
        }
    }
}
