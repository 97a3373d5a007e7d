using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.MarkerDefinitions
{
    /// <summary>
    /// A marker that curves can be tagged with; assignments refer to it through Key.
    /// </summary>
    public class MarkerDefinitionEntity
    {
        /// <summary>
        /// The unique key
        /// </summary>
        public Guid Key { get; set; }

        /// <summary>
        /// The displayable name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// A description of the marker
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// The type of marker
        /// </summary>
        public MarkerDefinitionEntityType MarkerDefinitionType { get; set; }

        /// <summary>
        /// Shallow copy: all members here are value types or strings, so the copy shares no mutable
        /// state.
        /// </summary>
        public MarkerDefinitionEntity Clone()
        {
            return (MarkerDefinitionEntity)this.MemberwiseClone();
        }
    }
}
