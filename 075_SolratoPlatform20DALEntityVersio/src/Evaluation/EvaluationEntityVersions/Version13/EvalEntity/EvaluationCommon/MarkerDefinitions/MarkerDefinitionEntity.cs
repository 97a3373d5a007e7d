/*
 * A named, described marker with a Guid key and a type, which can copy itself.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.MarkerDefinitions
{
    public class MarkerDefinitionEntity
    {
        public Guid Key { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public MarkerDefinitionEntityType MarkerDefinitionType { get; set; }

        /// <summary>
        /// Shallow copy via MemberwiseClone. The Guid is copied by value, and the strings are
        /// shared, which is harmless because strings are immutable.
        /// </summary>
        public MarkerDefinitionEntity Clone()
        {
            return (MarkerDefinitionEntity)MemberwiseClone();
        }

    }
}
