namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.CurveGrouping
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    /// <summary>
    /// Model for holding a grouping.
    /// </summary>
    [DataContract]
    [KnownType(typeof(InjectionGroupingChoiceEntity))]
    [KnownType(typeof(UserDefinedVariableGroupingChoiceEntity))]
    public class GroupingEntity
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GroupingEntity"/> class.
        /// </summary>
        public GroupingEntity()
        {
            // Both collections are created here so that a new grouping never returns null. The
            // setters are private, so callers fill these collections instead of replacing them.
            this.GroupingChoices = new List<GroupingChoiceEntity>();
            // The dictionary keys are curve group keys. Adding a key that is already present
            // throws, so code that updates a selection should assign by index instead.
            this.IsCurveGroupKeySelected = new Dictionary<string, bool>();
        }

        /// <summary>
        /// Gets the grouping choices.
        /// </summary>
        /// <value>The grouping choices.</value>
        [DataMember]
        public List<GroupingChoiceEntity> GroupingChoices { get; private set; }

        /// <summary>
        /// Gets is curve group key selected.
        /// </summary>
        /// <value>Is curve group key selected.</value>
        [DataMember]
        public Dictionary<string, bool> IsCurveGroupKeySelected { get; private set; }

        /// <summary>
        /// List of <see cref="InjectionGroupingType"/> that exist in the current evaluation.
        /// </summary>
        /// <value><see cref="InjectionGroupingType"/>.</value>
        public List<InjectionGroupingType> InjectionGroupingTypes { get; set; }
    }
}
