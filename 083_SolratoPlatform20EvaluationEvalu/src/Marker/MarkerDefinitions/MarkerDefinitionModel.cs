/*
 * Wraps a MarkerDefinitionEntity, and every property reads and writes the entity directly, so the
 * model keeps no state of its own. The definition type is converted between the model enum and the
 * entity enum by name, in both directions. Building a definition from values gives it a fresh Guid
 * key, and Clone builds a new model around the entity's own Clone.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.MarkerDefinitions;
using System;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Marker.MarkerDefinitions
{
	public class MarkerDefinitionModel
    {
		/// <summary>
		/// Internal so that MarkerDefinitionsModel can add this same entity object to its entity
		/// list.
		/// </summary>
		internal MarkerDefinitionEntity Entity { get; set; }

		public Guid Key
        {
            get { return Entity.Key; }
            set { Entity.Key = value; }
        }

        public string Name
        {
            get { return Entity.Name; }
            set { Entity.Name = value; }
        }

        public string Description
        {
            get { return Entity.Description; }
            set { Entity.Description = value; }
        }

        public MarkerDefinitionType MarkerDefinitionType
        {
            get { return Entity.MarkerDefinitionType.MapByNameFast<MarkerDefinitionType>(); }
            set { Entity.MarkerDefinitionType = value.MapByNameFast<MarkerDefinitionEntityType>(); }
        }

		public MarkerDefinitionModel( MarkerDefinitionEntity entity )
		{
			Entity = entity;
		}

		/// <summary>
		/// A new key is generated on every call. Two definitions built from the same name,
		/// description and type therefore still occupy separate slots in MarkerDefinitionsModel's
		/// key dictionary.
		/// </summary>
		public MarkerDefinitionModel( string name, string description, MarkerDefinitionType markerDefinitionType ) :
		this(
			new MarkerDefinitionEntity 
			{
				Key = Guid.NewGuid(),
                Name = name,
				Description = description,
				MarkerDefinitionType = markerDefinitionType.MapByName<MarkerDefinitionEntityType>()
			})
        {
        }

		public MarkerDefinitionModel Clone()
		{
			return new MarkerDefinitionModel( Entity.Clone() );
		}
	}
}
