/*
 * The deepest grouping choice, adding a user-defined variable key to the injection choice. Its
 * constructor passes the first three arguments up the chain, so the base values are set before the
 * key. GroupingEntity lists it as a KnownType.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.CurveGrouping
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
