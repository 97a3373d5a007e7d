namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.CurveFilter
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Model for holding <see cref="CurveFilterSectionItemStringKeyEntity"/>.
    /// </summary>
    [DataContract]
    public class CurveFilterSectionItemStringKeyEntity : CurveFilterSectionItemKeyEntity
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CurveFilterSectionItemStringKeyEntity"/> class.
        /// </summary>
        /// <param name="value">The value.</param>
        public CurveFilterSectionItemStringKeyEntity(string value)
        {
            // A null or empty string is kept as it is. This constructor does not set the missing
            // injection flag, so it stays false unless the factory below is used.
            this.Value = value;
        }

        /// <summary>
        /// Creates CurveFilterSectionItemStringKeyEntity.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="isMissingInjection">if set to <c>true</c> [is missing injection].</param>
        /// <returns>CurveFilterSectionItemStringKeyEntity.</returns>
        public static CurveFilterSectionItemStringKeyEntity CreateCurveFilterSectionItemStringKeyEntity(string value, bool isMissingInjection)
        {
            // Set through the object initializer after the constructor has run, because
            // IsMissingInjection has an internal setter.
            return new CurveFilterSectionItemStringKeyEntity(value) { IsMissingInjection = isMissingInjection };
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <value>The value.</value>
        [DataMember]
        public string Value { get; set; }
    }
}
