using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.CurveGrouping
{
    /// <summary>
    /// This class describes which items are selected for
    /// grouping of curves in a sensorgram.
    /// </summary>
    [DataContract]
    [KnownType(typeof(InjectionGroupingChoiceEntity))]
    [KnownType(typeof(UserDefinedVariableGroupingChoiceEntity))]
    public class GroupingEntity
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GroupingEntity" /> class.
        /// </summary>
        public GroupingEntity()
        {
            // Both collections start empty so callers can add without null checks; a deserialized
            // instance skips this constructor and holds only what was stored.
            GroupingChoices = new List<GroupingChoiceEntity>();
            IsCurveGroupKeySelected = new Dictionary<string, bool>();
        }

        /// <summary>
        /// The setter is private, so callers change the contents of the list and never replace the
        /// list itself. Derived choice types stay readable through the KnownType attributes on the
        /// class.
        /// </summary>
        [DataMember]
        public List<GroupingChoiceEntity> GroupingChoices { get; private set; }

        /// <summary>
        /// Gets a value indicating whether this instance is group key selected.
        /// </summary>
        /// <value><c>true</c> if this instance is group key selected; otherwise, <c>false</c>.</value>
        [DataMember]
        public Dictionary<string, bool> IsCurveGroupKeySelected { get; private set; }

        /// <summary>
        /// Gets or sets the injection grouping types.
        /// </summary>
        /// <value>The injection grouping types.</value>
        public List<InjectionGroupingType> InjectionGroupingTypes { get; set; }
    }
}
