/*
 * Holds a curve grouping setup: the grouping choices, which may be the injection or
 * user-defined-variable subtypes named as known types, and a selection flag for each group key.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.CurveGrouping
{
    [DataContract]
    [KnownType(typeof(InjectionGroupingChoiceEntity))]
    [KnownType(typeof(UserDefinedVariableGroupingChoiceEntity))]
    public class GroupingEntity
    {
        public GroupingEntity()
        {
            // Both collections are created here because their setters are private, so callers can
            // only add to these instances.
            GroupingChoices = new List<GroupingChoiceEntity>();
            IsCurveGroupKeySelected = new Dictionary<string, bool>();
        }

        [DataMember]
        public List<GroupingChoiceEntity> GroupingChoices { get; private set; }

        [DataMember]
        public Dictionary<string, bool> IsCurveGroupKeySelected { get; private set; }

        public List<InjectionGroupingType> InjectionGroupingTypes { get; set; }
    }
}
