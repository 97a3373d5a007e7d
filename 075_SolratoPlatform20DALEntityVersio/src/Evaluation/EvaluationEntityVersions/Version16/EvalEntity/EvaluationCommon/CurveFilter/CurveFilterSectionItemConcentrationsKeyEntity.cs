using System.Diagnostics.CodeAnalysis;

[assembly: SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1201:ElementsMustAppearInTheCorrectOrder", Justification = "Reviewed. Suppression is OK here.")]

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.CurveFilter
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Model for holding <see cref="CurveFilterSectionItemConcentrationsKeyEntity"/>.
    /// </summary>
    [DataContract]
    public class CurveFilterSectionItemConcentrationsKeyEntity : CurveFilterSectionItemKeyEntity
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CurveFilterSectionItemConcentrationsKeyEntity"/> class.
        /// </summary>
        /// <param name="value">The value.</param>
        private CurveFilterSectionItemConcentrationsKeyEntity(CurveFilterSectionItemConcentrationsKeyValueEntity value)
        {
            this.Value = value;
        }

        /// <summary>
        /// Creates CurveFilterSectionItemConcentrationsKeyEntity.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="isMissingInjection">if set to <c>true</c> [is missing injection].</param>
        /// <returns>CurveFilterSectionItemConcentrationsKeyEntity.</returns>
        public static CurveFilterSectionItemConcentrationsKeyEntity CreateCurveFilterSectionItemConcentrationsKeyEntity(CurveFilterSectionItemConcentrationsKeyValueEntity value, bool isMissingInjection)
        {
            // The constructor is private, so this factory is the only way to create this key. It
            // also sets IsMissingInjection, whose setter is internal.
            return new CurveFilterSectionItemConcentrationsKeyEntity(value) { IsMissingInjection = isMissingInjection };
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <value>The value.</value>
        [DataMember]
        public CurveFilterSectionItemConcentrationsKeyValueEntity Value { get; set; }
    }
}
