/*
 * Keeps a list of marker definition entities and a Guid-keyed dictionary of models that wrap them.
 * Init fills the dictionary from the list, and add and remove update both together. Lookups by key
 * go through the dictionary, while lookups by name or type scan it. Add rejects duplicate names,
 * but duplicate keys are caught only by the dictionary itself. Clone rebuilds every definition
 * into a new empty container through AddMarkerDefinition.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.MarkerDefinitions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Marker.MarkerDefinitions
{
	public class MarkerDefinitionsModel
	{
		private MarkerDefinitionsEntity Entity { get; set; }

		internal MarkerDefinitionsEntity EntityForTestPurposeOnly => Entity;

		/// <summary>
		/// Add and remove change this dictionary together with Entity's list, so that the two stay
		/// in step.
		/// </summary>
		private readonly Dictionary<Guid, MarkerDefinitionModel> _markerDictionary;

		public MarkerDefinitionsModel() :
			this( CreateDefaultEntity() )
		{
		}

		public MarkerDefinitionsModel( MarkerDefinitionsEntity entity )
		{
			Entity = entity;
			_markerDictionary = new Dictionary<Guid, MarkerDefinitionModel>();
			Init();
		}

		private static MarkerDefinitionsEntity CreateDefaultEntity()
		{
			return new MarkerDefinitionsEntity 
			{
                MarkerDefinitionEntities = new List<MarkerDefinitionEntity>()
			};
		}

		private void Init()
		{
			foreach ( var markerEntity in Entity.MarkerDefinitionEntities )
			{
				var markerDefinition = new MarkerDefinitionModel( markerEntity );
				// Dictionary.Add throws on a duplicate Key, so an entity list holding two
				// definitions with the same key makes construction fail.
				_markerDictionary.Add( markerDefinition.Key, markerDefinition );
			}
		}

		public void AddMarkerDefinition( MarkerDefinitionModel markerDefinition )
		{
			if ( markerDefinition == null )
			{
				throw new ArgumentNullException( nameof( markerDefinition ) );
			}
			// The name check uses case-sensitive equality. A definition whose Key already exists
			// passes this check, then throws from Dictionary.Add before the entity list is
			// touched.
			if ( HasName( markerDefinition.Name ) )
			{
				throw new ArgumentException( $"A {nameof( markerDefinition )} with the name {markerDefinition.Name} does already exist." );
			}

			_markerDictionary.Add( markerDefinition.Key, markerDefinition );
			Entity.MarkerDefinitionEntities.Add( markerDefinition.Entity );
		}

		public void RemoveMarkerDefinition( MarkerDefinitionModel markerDefinition )
		{
			if ( markerDefinition == null )
			{
				throw new ArgumentNullException( nameof( markerDefinition ) );
			}

			// Dictionary removal goes by Key and list removal by the entity object, so removing a
			// definition that is not held changes neither.
			_markerDictionary.Remove( markerDefinition.Key );
			Entity.MarkerDefinitionEntities.Remove( markerDefinition.Entity );
		}

		public MarkerDefinitionModel MarkerDefinitionByKey( Guid markerKey )
		{
			return _markerDictionary.TryGetValue( markerKey, out var markerDefinition ) ? markerDefinition : null;
		}

		/// <summary>
		/// Never returns null. On a miss it builds a placeholder CurveMarker definition with a
		/// fresh key, and that placeholder is not added to this container.
		/// </summary>
		public MarkerDefinitionModel MarkerDefinitionByKeyWithHandlingOfMissingMarkerDefintion( Guid markerKey )
		{
			return MarkerDefinitionByKey( markerKey ) ??
			       new MarkerDefinitionModel(
					   "Error: Marker definition not found.",
					   "This is a dummy marker definition returned when the given marker key is not found. This is an "
					 + "intemediate error state and should newver be displayed to the user.",
					   MarkerDefinitionType.CurveMarker );
		}

		/// <summary>
		/// Linear scan using case-sensitive equality. It returns the first match in dictionary
		/// enumeration order, or null if there is none.
		/// </summary>
		public MarkerDefinitionModel MarkerDefinitionByName( string name )
		{
			foreach ( var marker in _markerDictionary )
			{
				if ( string.Equals( name, marker.Value.Name ) )
				{
					return marker.Value;
				}
			}
			return null;
		}

		public IEnumerable<MarkerDefinitionModel> MarkerDefinitions =>
			_markerDictionary.Select( markerEntityKeyValue => markerEntityKeyValue.Value );

		public ReadOnlyCollection<MarkerDefinitionModel> MarkerDefinitionsByType( MarkerDefinitionType markerDefinitionType )
		{
			var markerDefinitions = new List<MarkerDefinitionModel>();
			foreach ( var markerDefinitionKeyValue in _markerDictionary )
			{
				if ( markerDefinitionKeyValue.Value.MarkerDefinitionType == markerDefinitionType )
				{
					markerDefinitions.Add( markerDefinitionKeyValue.Value );
				}
			}
			return markerDefinitions.AsReadOnly();
		}

		/// <summary>
		/// Returns the first definition of the global exclude type, or null if none exists; the
		/// local variant below works the same way.
		/// </summary>
		public MarkerDefinitionModel GetExcludeGlobalMarkerDefinition =>
			MarkerDefinitions.FirstOrDefault( marker => marker.MarkerDefinitionType == MarkerDefinitionType.ExcludeCurveGlobal );

		public MarkerDefinitionModel GetExcludeLocalMarkerDefinition =>
			MarkerDefinitions.FirstOrDefault( marker => marker.MarkerDefinitionType == MarkerDefinitionType.ExcludeCurveLocal );

        public MarkerDefinitionsModel Clone()
		{
			// Starting from an empty entity and adding through AddMarkerDefinition keeps the
			// clone's dictionary and entity list in step, and applies the name check again.
			var clone = new MarkerDefinitionsModel( new MarkerDefinitionsEntity { MarkerDefinitionEntities = new List<MarkerDefinitionEntity> { } } );
			foreach ( var markerDefinition in MarkerDefinitions )
			{
				var markerDefinitionClone = markerDefinition.Clone();
				clone.AddMarkerDefinition( markerDefinitionClone );
			}
			return clone;
		}

		public bool HasName( string name )
		{
			foreach ( var markerDefinitionModel in MarkerDefinitions )
			{
				// A null argument matches nothing, but a stored definition with a null Name throws
				// NullReferenceException here.
				if ( markerDefinitionModel.Name.Equals( name ) )
				{
					return true;
				}
			}
			return false;
		}
	}
}
