/*
 * Holds the list of grouping choices and a selection flag for each curve group key. The
 * constructor creates both collections empty.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.CurveGrouping {
    /// <summary>
    /// Both derived choice types are declared known so the data-contract serializer can round-trip
    /// them inside GroupingChoices.
    /// </summary>
    [DataContract]
    [KnownType(typeof (InjectionGroupingChoiceEntity))]
    [KnownType(typeof (UserDefinedVariableGroupingChoiceEntity))]
    public class GroupingEntity {
        public GroupingEntity() {
            GroupingChoices = new List<GroupingChoiceEntity>();
            IsCurveGroupKeySelected = new Dictionary<string,bool>();
        }

        [DataMember]
        public List<GroupingChoiceEntity> GroupingChoices { get; private set; }

        [DataMember]
        public Dictionary<string, bool> IsCurveGroupKeySelected { get; private set; }

        /// <summary>
        /// Has no DataMember and is not set by the constructor, so it starts null and is not
        /// serialized.
        /// </summary>
        public List<InjectionGroupingType> InjectionGroupingTypes { get; set; }
    }
}
