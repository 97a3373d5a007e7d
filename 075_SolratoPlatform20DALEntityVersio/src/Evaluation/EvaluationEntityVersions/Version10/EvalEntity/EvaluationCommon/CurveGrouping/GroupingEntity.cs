/*
 * Holds the grouping setup: a list of grouping choices and a map from curve group key to selected
 * state. The list may contain the two subclasses named as known types.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.CurveGrouping
{
    [DataContract]
    [KnownType(typeof(InjectionGroupingChoiceEntity))]
    [KnownType(typeof(UserDefinedVariableGroupingChoiceEntity))]
    public class GroupingEntity
    {
        /// <summary>
        /// The constructor creates empty collections, but DataContractSerializer does not run
        /// constructors, so after deserialization they hold only what the data carried.
        /// </summary>
        public GroupingEntity()
        {
            GroupingChoices = new List<GroupingChoiceEntity>();
            IsCurveGroupKeySelected = new Dictionary<string, bool>();
        }

        [DataMember]
        public List<GroupingChoiceEntity> GroupingChoices { get; private set; }
        [DataMember]
        public Dictionary<string, bool> IsCurveGroupKeySelected { get; private set; }
        /// <summary>
        /// Has no DataMember attribute, so this list is not serialized, and it starts null.
        /// </summary>
        public List<InjectionGroupingType> InjectionGroupingTypes { get; set; }
    }
}
