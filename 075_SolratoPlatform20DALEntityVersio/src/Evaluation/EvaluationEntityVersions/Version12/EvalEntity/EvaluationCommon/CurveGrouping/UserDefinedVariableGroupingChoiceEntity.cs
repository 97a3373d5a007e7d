/*
 * Adds a user-defined variable key to the injection grouping choice, which makes a three-level
 * chain: grouping choice, injection grouping choice, then this class.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.CurveGrouping
{
    [DataContract]
    public class UserDefinedVariableGroupingChoiceEntity : InjectionGroupingChoiceEntity
    {
        /// <summary>
        /// Passes inclusion, choice type and injection grouping type up through both base
        /// constructors, then stores the key as given, so a null key is kept.
        /// </summary>
        public UserDefinedVariableGroupingChoiceEntity(bool isIncluded, GroupingChoiceType groupingChoiceType, InjectionGroupingType injectionGroupingType, string userDefinedVariableKey) : base(isIncluded, groupingChoiceType, injectionGroupingType)
        {
            UserDefinedVariableKey = userDefinedVariableKey;
        }

        #region UserDefinedVariableKey

        [DataMember]
        public string UserDefinedVariableKey { get; set; }

        #endregion UserDefinedVariableKey
    }
}
