/*
 * Holds a grouping setup: the list of grouping choices, a map from curve group key to its selected
 * state, and the injection grouping types. The known-type attributes let the choices list carry
 * the injection and user-defined-variable subclasses through data contract serialization.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.EvaluationCommon.CurveGrouping
{
    [DataContractAttribute]
    [KnownType(typeof(InjectionGroupingChoiceEntity))]
    [KnownType(typeof(UserDefinedVariableGroupingChoiceEntity))]
    public class GroupingEntity
    {
        public GroupingEntity()
        {
            // Both collections are created here because their setters are private.
            // InjectionGroupingTypes gets no such start and stays null until assigned.
            GroupingChoices = new List<GroupingChoiceEntity>();
            IsCurveGroupKeySelected = new Dictionary<string, bool>();
        }

        [DataMemberAttribute]
        public List<GroupingChoiceEntity> GroupingChoices { get; private set; }

        [DataMemberAttribute]
        public Dictionary<string, bool> IsCurveGroupKeySelected { get; private set; }

        public List<InjectionGroupingType> InjectionGroupingTypes { get; set; }
    }
}
