/*
 * Adds a user-defined variable key to an injection grouping choice.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.CurveGrouping
{
    /// <summary>
    ///   Used for distinguishing Npoint from regular
    ///   Added to handle serialization
    /// </summary>
    [DataContract]
    public class UserDefinedVariableGroupingChoiceEntity : InjectionGroupingChoiceEntity
    {
        /// <summary>
        /// Construction runs down the chain: GroupingChoiceEntity sets the included flag and type,
        /// InjectionGroupingChoiceEntity sets the injection grouping type, then this constructor
        /// sets the key.
        /// </summary>
        public UserDefinedVariableGroupingChoiceEntity(bool isIncluded, GroupingChoiceType groupingChoiceType, InjectionGroupingType injectionGroupingType, string userDefinedVariableKey)
            : base(isIncluded, groupingChoiceType, injectionGroupingType)
        {
            UserDefinedVariableKey = userDefinedVariableKey;
        }
        [DataMember]
        public string UserDefinedVariableKey { get; set; }
    }
}
