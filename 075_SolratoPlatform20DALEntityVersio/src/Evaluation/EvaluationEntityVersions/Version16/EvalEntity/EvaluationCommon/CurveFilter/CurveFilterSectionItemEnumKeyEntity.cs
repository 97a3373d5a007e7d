using System.Diagnostics.CodeAnalysis;

[assembly: SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1201:ElementsMustAppearInTheCorrectOrder", Justification = "Reviewed. Suppression is OK here.")]

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.CurveFilter
{
    using System;
    using System.Runtime.Serialization;

    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Enums;


    /// <summary>
    /// Model for holding <see cref="CurveFilterSectionItemEnumKeyEntity"/>.
    /// </summary>
    [DataContract]
    [KnownType(typeof(StepPurposeTypeDal))]
    [KnownType(typeof(SensorgramTypeDal))]
    [KnownType(typeof(ControlTypeDal))]
    [KnownType(typeof(FlowCellTypeDal))]
    public class CurveFilterSectionItemEnumKeyEntity : CurveFilterSectionItemKeyEntity
    {
        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <value>The value.</value>
        [DataMember]
        public Enum Value { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="CurveFilterSectionItemEnumKeyEntity"/> class.
        /// </summary>
        /// <param name="value">The value.</param>
        public CurveFilterSectionItemEnumKeyEntity(Enum value)
        {
            // The value is stored as the base Enum type. For DataContract serialization its
            // runtime type has to be one of the four enum types listed in KnownType, and any other
            // enum type fails.
            this.Value = value;
        }

        /// <summary>
        /// Creates CurveFilterSectionItemEnumKeyEntity.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="isMissingInjection">if set to <c>true</c> [is missing injection].</param>
        /// <returns>CurveFilterSectionItemEnumKeyEntity.</returns>
        public static CurveFilterSectionItemEnumKeyEntity CreateCurveFilterSectionItemEnumKeyEntity(Enum value, bool isMissingInjection)
        {
            // The missing injection flag can only be set here, because its setter is internal to
            // the assembly.
            return new CurveFilterSectionItemEnumKeyEntity(value) { IsMissingInjection = isMissingInjection };
        }
    }
}
