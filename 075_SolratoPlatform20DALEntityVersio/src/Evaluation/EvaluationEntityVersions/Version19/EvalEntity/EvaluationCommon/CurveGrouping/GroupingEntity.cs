/*
 * Stores grouping choices and a selection map keyed by group key. The constructor creates both
 * collections and their setters are private, so callers fill the instances they get;
 * InjectionGroupingTypes has no DataMember and starts null.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveGrouping
{
    [DataContract]
    public class GroupingEntity
    {
        public GroupingEntity()
        {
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
