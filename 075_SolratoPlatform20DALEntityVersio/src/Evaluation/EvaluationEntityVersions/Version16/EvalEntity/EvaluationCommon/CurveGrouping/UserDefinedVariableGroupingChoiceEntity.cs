using System.Diagnostics.CodeAnalysis;

[assembly: SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1201:ElementsMustAppearInTheCorrectOrder", Justification = "Reviewed. Suppression is OK here.")]

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.CurveGrouping
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Model for holding key injection grouping choice of user defined variable type
    /// </summary>
    [DataContract]
    public class UserDefinedVariableGroupingChoiceEntity : InjectionGroupingChoiceEntity
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UserDefinedVariableGroupingChoiceEntity"/> class.
        /// </summary>
        /// <param name="isIncluded">if set to <c>true</c> [is included].</param>
        /// <param name="groupingChoiceType">Type of the grouping choice.</param>
        /// <param name="injectionGroupingType">Type of the injection grouping.</param>
        /// <param name="userDefinedVariableKey">The user defined variable key.</param>
        public UserDefinedVariableGroupingChoiceEntity(
            bool isIncluded,
            GroupingChoiceType groupingChoiceType,
            InjectionGroupingType injectionGroupingType,
            string userDefinedVariableKey)
            : base(isIncluded, groupingChoiceType, injectionGroupingType)
        {
            // The included flag, the choice type and the injection grouping type are all passed up
            // the chain. Only the variable key is stored here.
            this.UserDefinedVariableKey = userDefinedVariableKey;
        }

        /// <summary>
        /// Gets or sets the user defined variable key.
        /// </summary>
        /// <value>The user defined variable key.</value>
        [DataMember]
        public string UserDefinedVariableKey { get; set; }        
    }
}
