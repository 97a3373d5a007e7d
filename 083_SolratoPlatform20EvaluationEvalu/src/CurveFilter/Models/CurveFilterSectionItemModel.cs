/*
 * Pairs a stored filter item entity with its typed key and adds two runtime flags that the entity
 * does not hold. The constructor resolves the key once from the entity's key type, and IsIncluded
 * combines the stored choice with IsEnabled.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Current;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models
{
    /// <summary>
    /// CurveFilterSectionItem stores information on if this item is filtered or not
    /// </summary>
    public class CurveFilterSectionItemModel
    {
        private readonly CurveFilterSectionItemKey _key;

        /// <summary>
        /// Set only in the constructor; the IsIncluded setter writes through to it.
        /// </summary>
        internal CurveFilterSectionItemEntity Entity { get; private set; }

        /// <summary>
        /// Not stored in the entity; while it is false the item reads as excluded whatever the
        /// stored flag says.
        /// </summary>
        public bool IsEnabled { get; set; } = true;

        public bool IsRelevantForCurrentCurves { get; set; } = true;

        public CurveFilterSectionItemModel(CurveFilterSectionItemEntity entity)
        {
            this.Entity = entity;
            // Resolved once here and not recomputed, so Key reflects the entity key that was
            // present at construction.
            this._key = GetTypedCurveFilterSectionItemKey(this.Entity.Key);
        }

        internal static CurveFilterSectionItemKey GetTypedCurveFilterSectionItemKey(CurveFilterSectionItemKeyEntity keyEntity)
        {
            // Type patterns pick the key wrapper for each entity subtype; a null key entity
            // matches no pattern and lands in default.
            switch (keyEntity)
            {
                case CurveFilterSectionItemStringKeyEntity stringEntity:
                    return new CurveFilterSectionItemStringKey(stringEntity);
                case CurveFilterSectionItemFloatKeyEntity floatEntity:
                    return new CurveFilterSectionItemFloatKey(floatEntity);
                case CurveFilterSectionItemIntegerKeyEntity intEntity:
                    return new CurveFilterSectionItemIntegerKey(intEntity);
                case CurveFilterSectionItemConcentrationsKeyEntity concentrationsEntity:
                    return new CurveFilterSectionItemConcentrationsKey(concentrationsEntity);
                case CurveFilterSectionItemEnumKeyEntity enumEntity:
                    return new CurveFilterSectionItemEnumKey(enumEntity);
                default:
                    // An entity type with no wrapper fails here, at construction, rather than at
                    // the first comparison.
                    throw new ArgumentOutOfRangeException(nameof(keyEntity));
            }
        }

        internal CurveFilterSectionItemKey Key => this._key;

        public bool IsIncluded
        {
            get
            {
                // Example: with IsEnabled false and the stored flag true this reads false; setting
                // true while disabled still stores true, which reads back once IsEnabled is true
                // again.
                return this.IsEnabled && this.Entity.IsIncluded;
            }

            set
            {
                this.Entity.IsIncluded = value;
            }
        }

        public bool IsMissingInjection => this.Key.IsMissingInjection;

        public bool IsMissingValue => this.Key.IsMissingValue;

    }
}
