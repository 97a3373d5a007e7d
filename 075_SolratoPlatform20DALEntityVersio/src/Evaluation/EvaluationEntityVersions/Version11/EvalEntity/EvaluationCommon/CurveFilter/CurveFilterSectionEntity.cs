/*
 * Describes one section of a curve filter, serialized by data contract: its section type, an
 * optional injection reference, an optional user-defined variable key, and the items that can be
 * included or excluded. The three constructors chain downward. The shortest passes a null
 * injection. The middle one passes a null variable key and marks it non-numerical.
 * IsInjectionCurveFilterSectionEntity is derived only from whether an injection reference is
 * present.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.CurveInjection;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.CurveFilter
{
    [DataContract]
    public class CurveFilterSectionEntity
    {
        /// <summary>
        /// Gets its value only through the FilterSectionItems getter, because that property has no
        /// setter.
        /// </summary>
        private List<CurveFilterSectionItemEntity> _filterSectionItems;

        public CurveFilterSectionEntity(CurveFilterSectionType curveFilterSectionType, bool isExpanded)
            : this(curveFilterSectionType, isExpanded, null)
        {
        }

        public CurveFilterSectionEntity(CurveFilterSectionType curveFilterSectionType, bool isExpanded, InjectionTypeAndIndexEntity injectionTypeAndIndex)
            : this(curveFilterSectionType, isExpanded, injectionTypeAndIndex, null, false)
        {
        }

        public CurveFilterSectionEntity(CurveFilterSectionType curveFilterSectionType, bool isExpanded, InjectionTypeAndIndexEntity injectionTypeAndIndex, string userDefinedVariableKey, bool isNumericalUserDefinedVariable)
        {
            CurveFilterSectionType = curveFilterSectionType;
            IsExpanded = isExpanded;
            InjectionTypeAndIndex = injectionTypeAndIndex;
            UserDefinedVariableKey = userDefinedVariableKey;
            IsNumericalUserDefinedVariable = isNumericalUserDefinedVariable;
        }

        [DataMember]
        public CurveFilterSectionType CurveFilterSectionType { get; set; }

        [DataMember]
        public InjectionTypeAndIndexEntity InjectionTypeAndIndex { get; set; }

        public bool IsInjectionCurveFilterSectionEntity
        {
            get
            {
                // True exactly when InjectionTypeAndIndex is non-null. It has no DataMember
                // attribute, so it is recomputed on read rather than serialized.
                return InjectionTypeAndIndex != null;
            }
        }

        [DataMember]
        public bool IsExpanded { get; set; }

        [DataMember]
        public List<CurveFilterSectionItemEntity> FilterSectionItems
        {
            get
            {
                // Creates the list on first read, so callers can add items without checking for
                // null first.
                return _filterSectionItems ?? (_filterSectionItems = new List<CurveFilterSectionItemEntity>());
            }
        }

        [DataMember]
        public Guid Run { get; set; }

        [DataMember]
        public string UserDefinedVariableKey { get; set; }

        [DataMember]
        public bool IsNumericalUserDefinedVariable { get; set; }

        /// <summary>
        /// Has no DataMember attribute, so it is left out of the data-contract payload.
        /// </summary>
        public IEnumerable<CurveFilterSectionItemKeyEntity> PreselectedFilterSectionItemKeys { get; set; }
    }
}
