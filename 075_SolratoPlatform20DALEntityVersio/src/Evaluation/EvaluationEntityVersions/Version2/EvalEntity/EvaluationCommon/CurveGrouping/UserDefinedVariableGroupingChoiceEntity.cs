using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.CurveGrouping
{
    /// <summary>
    /// Serialized as a known subtype of GroupingChoiceEntity, so a stored choice keeps both its
    /// injection grouping type and the user-defined variable key.
    /// </summary>
    [DataContract]
    public class UserDefinedVariableGroupingChoiceEntity : InjectionGroupingChoiceEntity
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UserDefinedVariableGroupingChoiceEntity" /> class.
        /// </summary>
        /// <param name="isIncluded">if set to <c>true</c> [is included].</param>
        /// <param name="groupingChoiceType">Type of the grouping choice.</param>
        /// <param name="injectionGroupingType">Type of the injection grouping.</param>
        /// <param name="userDefinedVariableKey">Key of the user defined variable.</param>
        public UserDefinedVariableGroupingChoiceEntity(bool isIncluded, GroupingChoiceType groupingChoiceType, InjectionGroupingType injectionGroupingType, string userDefinedVariableKey)
            : base(isIncluded, groupingChoiceType, injectionGroupingType)
        {
            // The key is stored as given and may be null; the other three values are set by the
            // base constructors first.
            UserDefinedVariableKey = userDefinedVariableKey;
        }

        /// <summary>
        /// Changing this member name breaks reading choices that were already serialized.
        /// </summary>
        [DataMember]
        public string UserDefinedVariableKey { get; set; }
    }
}
