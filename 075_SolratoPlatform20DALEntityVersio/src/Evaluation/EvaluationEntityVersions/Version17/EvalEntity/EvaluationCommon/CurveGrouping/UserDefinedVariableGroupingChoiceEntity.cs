/*
 * Injection grouping choice narrowed by a user-defined variable key. The constructor forwards
 * three arguments up through InjectionGroupingChoiceEntity to GroupingChoiceEntity and stores only
 * the key itself.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.CurveGrouping {
    [DataContract]
    public class UserDefinedVariableGroupingChoiceEntity : InjectionGroupingChoiceEntity {
        public UserDefinedVariableGroupingChoiceEntity(bool isIncluded, GroupingChoiceType groupingChoiceType, InjectionGroupingType injectionGroupingType, string userDefinedVariableKey) : base(isIncluded, groupingChoiceType, injectionGroupingType) {
            UserDefinedVariableKey = userDefinedVariableKey;
        }

        [DataMember]
        public string UserDefinedVariableKey { get; set; }
    }
}
