/*
 * Holds a marker's Guid key, name, description and type, and can copy itself.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.MarkerDefinitions
{
    public class MarkerDefinitionEntity
    {
		public Guid Key { get; set; }
		public string Name { get; set; }
	    public string Description { get; set; }
		public MarkerDefinitionEntityType MarkerDefinitionType { get; set; }

	    /// <summary>
	    /// MemberwiseClone makes a shallow copy. Assigning a new Name or Key on the clone does not
	    /// change the original.
	    /// </summary>
	    public MarkerDefinitionEntity Clone()
	    {
		    return (MarkerDefinitionEntity)MemberwiseClone();
	    }
    }
}
