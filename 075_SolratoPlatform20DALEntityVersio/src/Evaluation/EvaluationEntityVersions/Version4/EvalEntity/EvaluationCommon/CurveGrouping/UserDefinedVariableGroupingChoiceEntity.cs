/*
 * Deepest grouping choice in the chain, adding a user-defined variable key; its constructor hands
 * the first three arguments up through InjectionGroupingChoiceEntity to GroupingChoiceEntity.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.CurveGrouping
{
    [DataContract]
    public class UserDefinedVariableGroupingChoiceEntity : InjectionGroupingChoiceEntity
    {
        public UserDefinedVariableGroupingChoiceEntity(bool isIncluded, GroupingChoiceType groupingChoiceType, InjectionGroupingType injectionGroupingType, string userDefinedVariableKey) :
            base(isIncluded, groupingChoiceType, injectionGroupingType)
        {
            // The key is stored as given, null included.
            UserDefinedVariableKey = userDefinedVariableKey;
        }

        [DataMember]
        public string UserDefinedVariableKey { get; set; }
    }
}
