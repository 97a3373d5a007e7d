/*
 * Injection grouping choice that also carries the key of a user-defined variable.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.EvaluationCommon.CurveGrouping
{
    [DataContract]
    public class UserDefinedVariableGroupingChoiceEntity : InjectionGroupingChoiceEntity
    {
        /// <summary>
        /// Passes the inclusion flag and both grouping types to the base constructor, then stores
        /// the variable key, which may be null.
        /// </summary>
        public UserDefinedVariableGroupingChoiceEntity(bool isIncluded, GroupingChoiceType groupingChoiceType,
            InjectionGroupingType injectionGroupingType, string userDefinedVariableKey) : base(isIncluded,
            groupingChoiceType, injectionGroupingType)
        {
            UserDefinedVariableKey = userDefinedVariableKey;
        }

        [DataMember]
        public string UserDefinedVariableKey { get; set; }
    }
}
