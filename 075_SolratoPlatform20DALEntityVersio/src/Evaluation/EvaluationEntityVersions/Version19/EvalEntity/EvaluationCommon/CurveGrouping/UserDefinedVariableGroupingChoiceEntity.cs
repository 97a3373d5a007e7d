using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveGrouping
{
    /// <summary>
    /// Grouping by a user defined variable, picked through its key.
    /// </summary>
    [DataContract]
    public class UserDefinedVariableGroupingChoiceEntity: InjectionGroupingChoiceEntity
    {
        public UserDefinedVariableGroupingChoiceEntity(
            bool isIncluded, 
            GroupingChoiceType groupingChoiceType,
            // ReSharper disable once SuggestBaseTypeForParameter
            InjectionGroupingType injectionGroupingType,
            string userDefinedVariableKey)
            : base(isIncluded, groupingChoiceType, injectionGroupingType)
        {
            // Key of the variable used for grouping across all curves and overlays.
            UserDefinedVariableKey = userDefinedVariableKey;
        }

        /// <summary>
        /// Key needed to select the UserDefinedVariableGrouping for all curves and all overlays
        /// </summary>
        [DataMember]
        public string UserDefinedVariableKey { get; set; }
    }
}
