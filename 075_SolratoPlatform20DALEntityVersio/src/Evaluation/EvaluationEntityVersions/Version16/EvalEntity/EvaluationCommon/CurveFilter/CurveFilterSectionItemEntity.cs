using System.Diagnostics.CodeAnalysis;

[assembly: SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1201:ElementsMustAppearInTheCorrectOrder", Justification = "Reviewed. Suppression is OK here.")]

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.CurveFilter
{
    using System;

    /// <summary>
    /// Model for holding <see cref="CurveFilterSectionItemEntity"/>.
    /// </summary>
    public class CurveFilterSectionItemEntity
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CurveFilterSectionItemEntity"/> class.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="isIncluded">if set to <c>true</c> [is included].</param>
        public CurveFilterSectionItemEntity(CurveFilterSectionItemKeyEntity key, bool isIncluded)
        {
            // The typed constructors below each wrap their raw value in the matching key subclass
            // and then chain to this one. This is the only place where Key and IsIncluded are
            // assigned at construction.
            this.Key = key;
            this.IsIncluded = isIncluded;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CurveFilterSectionItemEntity"/> class.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="isIncluded">if set to <c>true</c> [is included].</param>
        public CurveFilterSectionItemEntity(string key, bool isIncluded)
            : this(new CurveFilterSectionItemStringKeyEntity(key), isIncluded)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CurveFilterSectionItemEntity"/> class.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="isIncluded">if set to <c>true</c> [is included].</param>
        public CurveFilterSectionItemEntity(float? key, bool isIncluded)
            : this(new CurveFilterSectionItemFloatKeyEntity(key), isIncluded)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CurveFilterSectionItemEntity"/> class.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="isIncluded">if set to <c>true</c> [is included].</param>
        public CurveFilterSectionItemEntity(int? key, bool isIncluded)
            : this(new CurveFilterSectionItemIntegerKeyEntity(key), isIncluded)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CurveFilterSectionItemEntity"/> class.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="isIncluded">if set to <c>true</c> [is included].</param>
        public CurveFilterSectionItemEntity(Enum value, bool isIncluded)
            : this(new CurveFilterSectionItemEnumKeyEntity(value), isIncluded)
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="CurveFilterSectionItemEntity"/> class.
        /// </summary>
        public CurveFilterSectionItemEntity()
        {
        }

        /// <summary>
        /// Gets the key.
        /// </summary>
        /// <value>The key.</value>
        public CurveFilterSectionItemKeyEntity Key { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance is included.
        /// </summary>
        /// <value><c>true</c> if this instance is included; otherwise, <c>false</c>.</value>
        public bool IsIncluded { get; set; }
    }
}
