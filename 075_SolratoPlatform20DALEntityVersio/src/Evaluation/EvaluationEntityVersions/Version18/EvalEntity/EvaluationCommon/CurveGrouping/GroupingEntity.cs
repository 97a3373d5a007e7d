/*
 * Data contract holding a list of grouping choices and a selection flag for each curve group key.
 * The KnownType attributes let the list carry both choice subclasses. InjectionGroupingTypes has
 * no DataMember, so the serializer skips it.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.CurveGrouping
{
    [DataContract]
    [KnownType(typeof(InjectionGroupingChoiceEntity))]
    [KnownType(typeof(UserDefinedVariableGroupingChoiceEntity))]
    public class GroupingEntity
    {
        public GroupingEntity()
        {
            // The DataContract serializer fills members without running constructors, so these
            // empty collections exist only for objects built in code.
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
