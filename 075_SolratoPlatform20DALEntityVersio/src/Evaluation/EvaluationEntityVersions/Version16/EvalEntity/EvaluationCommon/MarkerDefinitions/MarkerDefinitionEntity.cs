/*
 * Describes a marker by Guid key, name, description and type. Clone returns a shallow copy made by
 * MemberwiseClone, so the copy and the original share any reference held in MarkerDefinitionType.
 */
using System;
using System.Xml.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.MarkerDefinitions
{
    public class MarkerDefinitionEntity
    {
        public Guid Key { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public MarkerDefinitionEntityType MarkerDefinitionType { get; set; }

        public MarkerDefinitionEntity Clone()
        {
            return (MarkerDefinitionEntity)MemberwiseClone();
        }
    }
}
