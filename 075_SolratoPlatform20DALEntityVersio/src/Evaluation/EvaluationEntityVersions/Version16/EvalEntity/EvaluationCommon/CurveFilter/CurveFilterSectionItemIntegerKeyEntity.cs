namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.CurveFilter
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Model for holding <see cref="CurveFilterSectionItemIntegerKeyEntity"/>.
    /// </summary>
    [DataContract]
    public class CurveFilterSectionItemIntegerKeyEntity : CurveFilterSectionItemKeyEntity
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CurveFilterSectionItemIntegerKeyEntity"/> class.
        /// </summary>
        /// <param name="value">The value.</param>
        public CurveFilterSectionItemIntegerKeyEntity(int? value)
        {
            // A null value is allowed and stored as it is. The factory below also sets the missing
            // injection flag.
            this.Value = value;
        }

        /// <summary>
        /// Creates CurveFilterSectionItemIntegerKeyEntity.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="isMissingInjection">if set to <c>true</c> [is missing injection].</param>
        /// <returns>CurveFilterSectionItemIntegerKeyEntity.</returns>
        public static CurveFilterSectionItemIntegerKeyEntity CreateCurveFilterSectionItemIntegerKeyEntity(int? value, bool isMissingInjection)
        {
            // Set through the object initializer after the constructor has run, because
            // IsMissingInjection has an internal setter.
            return new CurveFilterSectionItemIntegerKeyEntity(value) { IsMissingInjection = isMissingInjection };
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <value>The value.</value>
        [DataMember]
        public int? Value { get; set; }
    }
}
