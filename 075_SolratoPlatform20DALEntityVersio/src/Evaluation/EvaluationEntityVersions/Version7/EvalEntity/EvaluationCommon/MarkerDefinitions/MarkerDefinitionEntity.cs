/*
 * Defines a marker by Guid key, name, description and definition type.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon.MarkerDefinitions
{
    public class MarkerDefinitionEntity
    {
        public System.Guid Key { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public MarkerDefinitionEntityType MarkerDefinitionType { get; set; }


        /// <summary>
        /// MemberwiseClone makes a shallow copy, but each property is a value type or an immutable
        /// string, so the copy shares nothing that can change.
        /// </summary>
        public MarkerDefinitionEntity Clone()
        {
            return (MarkerDefinitionEntity)MemberwiseClone();
        }
    }
}
