/*
 * Describes a marker by Guid key, name, description and definition type. Clone returns a shallow
 * memberwise copy.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.MarkerDefinitions
{
    public class MarkerDefinitionEntity
    {
        public Guid Key { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public MarkerDefinitionEntityType MarkerDefinitionType { get; set; }

        /// <summary>
        /// MemberwiseClone copies each backing field, so reassigning a property on the copy leaves
        /// the original untouched.
        /// </summary>
        public MarkerDefinitionEntity Clone()
        {
            return (MarkerDefinitionEntity)MemberwiseClone();
        }
    }
}
