using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.CurveGrouping
{
    /// <summary>
    ///   Used for serialization. Do not remove!!
    /// </summary>
    [DataContract]
    // When a new item to export a list item type should be added the version checker tool
    // has to be incremented with one because it is not possible to know which known types are in use
    [KnownType(typeof(InjectionGroupingChoiceEntity))]
    [KnownType(typeof(UserDefinedVariableGroupingChoiceEntity))]
    public class GroupingEntity
    {
        /// <summary>
        /// Both collections start empty and have private setters, so callers fill them rather than
        /// replace them.
        /// </summary>
        public GroupingEntity()
        {
            this.GroupingChoices = new List<GroupingChoiceEntity>();
            this.IsCurveGroupKeySelected = new Dictionary<string, bool>();
        }
        /// <summary>
        /// Declared as the base type, so derived choices depend on the KnownType list above.
        /// </summary>
        [DataMember]
        public List<GroupingChoiceEntity> GroupingChoices { get; private set; }

        [DataMember]
        public Dictionary<string, bool> IsCurveGroupKeySelected { get; private set; }

        /// <summary>
        /// Not a DataMember, so it is not written by the data contract serializer.
        /// </summary>
        public List<InjectionGroupingType> InjectionGroupingTypes { get; set; }
    }
}
