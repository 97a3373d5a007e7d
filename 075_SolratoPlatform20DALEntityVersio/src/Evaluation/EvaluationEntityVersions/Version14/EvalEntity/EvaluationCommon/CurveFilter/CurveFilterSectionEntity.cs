/*
 * One section of a curve filter, serializable both as a data contract and as a binary-serializable
 * type. It holds a section type, an optional injection reference, an optional user-defined
 * variable key with a numeric flag, and its items. The constructors chain from two to three to
 * five arguments. Every path therefore ends in the five-argument constructor, which sets all five
 * values and fills any omitted ones with null and false.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.CurveInjection;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.CurveFilter
{
    [DataContract]
    [Serializable]
    public class CurveFilterSectionEntity
    {
        /// <summary>
        /// Backing list, created on the first read of FilterSectionItems. That property has no
        /// setter, so callers add items to this list instead of replacing it.
        /// </summary>
        private List<CurveFilterSectionItemEntity> _filterSectionItems;

        public CurveFilterSectionEntity(CurveFilterSectionType curveFilterSectionType, bool isExpanded) :
            this(curveFilterSectionType, isExpanded, null)
        {
        }

        public CurveFilterSectionEntity(CurveFilterSectionType curveFilterSectionType, bool isExpanded, InjectionTypeAndIndexEntity injectionTypeAndIndex) :
            this(curveFilterSectionType, isExpanded, injectionTypeAndIndex, null, false)
        {
        }

        public CurveFilterSectionEntity(CurveFilterSectionType curveFilterSectionType, bool isExpanded, InjectionTypeAndIndexEntity injectionTypeAndIndex,
                                        String userDefinedVariableKey, bool isNumericalUserDefinedVariable)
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

        /// <summary>
        /// True only when an injection reference is set. The two-argument constructor passes null,
        /// so sections built with it report false; the other constructors follow their injection
        /// argument.
        /// </summary>
        public Boolean IsInjectionCurveFilterSectionEntity
        {
            get
            {
                return InjectionTypeAndIndex != null;
            }
        }

        [DataMember]
        public Boolean IsExpanded { get; set; }

        [DataMember]
        public List<CurveFilterSectionItemEntity> FilterSectionItems
        {
            get { return _filterSectionItems ?? (_filterSectionItems = new List<CurveFilterSectionItemEntity>()); }
        }

        [DataMember]
        public Guid Run { get; set; }

        [DataMember]
        public String UserDefinedVariableKey { get; set; }

        [DataMember]
        public Boolean IsNumericalUserDefinedVariable { get; set; }

        /// <summary>
        /// This property has no DataMember attribute, so data-contract serialization leaves it out.
        /// </summary>
        public IEnumerable<CurveFilterSectionItemKeyEntity> PreselectedFilterSectionItemKeys { get; set; }
    }
}
