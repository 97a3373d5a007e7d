/*
 * An injection grouping choice tied to a user-defined variable by key. The other arguments pass up
 * through InjectionGroupingChoiceEntity to GroupingChoiceEntity, and the key is stored as given,
 * including null.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.CurveGrouping
{
    [DataContract]
    public class UserDefinedVariableGroupingChoiceEntity : InjectionGroupingChoiceEntity
    {
        public UserDefinedVariableGroupingChoiceEntity(bool isIncluded, GroupingChoiceType groupingChoiceType, InjectionGroupingType injectionGroupingType, string userDefinedVariableKey)
        : base(isIncluded, groupingChoiceType, injectionGroupingType)
        {
            UserDefinedVariableKey = userDefinedVariableKey;
        }

        [DataMember]
        public string UserDefinedVariableKey { get; set; }
    }
}
