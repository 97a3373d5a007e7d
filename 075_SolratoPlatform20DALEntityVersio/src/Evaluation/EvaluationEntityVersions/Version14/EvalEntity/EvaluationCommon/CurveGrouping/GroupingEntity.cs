/*
 * Serializable grouping state: a list of grouping choices, a map from curve group key to a
 * selected flag, and a list of injection grouping types. The constructor creates the first two
 * empty, and because their setters are private, callers fill them in place. The third list starts
 * null.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.CurveGrouping
{
    /// <summary>
    /// These KnownType attributes let data-contract serialization carry the two listed subtypes
    /// inside GroupingChoices.
    /// </summary>
    [DataContract]
    [Serializable]
    [KnownType(typeof(InjectionGroupingChoiceEntity))]
    [KnownType(typeof(UserDefinedVariableGroupingChoiceEntity))]
    public class GroupingEntity
    {
        public GroupingEntity()
        {
            GroupingChoices = new List<GroupingChoiceEntity>();
            IsCurveGroupKeySelected = new Dictionary<String, Boolean>();
        }

        [DataMember]
        public List<GroupingChoiceEntity> GroupingChoices { get; private set; }
        [DataMember]
        public Dictionary<String, Boolean> IsCurveGroupKeySelected { get; private set; }
        public List<InjectionGroupingType> InjectionGroupingTypes { get; set; }
    }
}
