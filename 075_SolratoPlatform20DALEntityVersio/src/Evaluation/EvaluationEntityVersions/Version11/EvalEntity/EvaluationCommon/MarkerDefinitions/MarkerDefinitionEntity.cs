/*
 * A marker definition with a key, name, description and type.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.MarkerDefinitions
{
    public class MarkerDefinitionEntity
    {
        public Guid Key { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public MarkerDefinitionEntityType MarkerDefinitionType { get; set; }

        public MarkerDefinitionEntity Clone()
        {
            // MemberwiseClone makes a shallow copy. The Guid is copied by value and the strings
            // cannot change in place, so editing those on the copy leaves the original unchanged.
            return (MarkerDefinitionEntity)MemberwiseClone();
        }
    }
}
