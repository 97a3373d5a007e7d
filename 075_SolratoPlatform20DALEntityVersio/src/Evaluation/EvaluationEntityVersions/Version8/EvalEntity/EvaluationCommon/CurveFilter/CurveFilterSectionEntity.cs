/*
 * Describes one section of a curve filter: the kind of section, its expanded state, and the items
 * that are included or excluded. A section may be tied to an injection type and index and, through
 * the five-argument constructor, to a user-defined variable key. The two shorter constructors
 * chain into the five-argument one, so all field assignment happens in one place. Members marked
 * DataMember are serialized; PreselectedFilterSectionItemKeys is not.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.EvaluationCommon.CurveInjection;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.EvaluationCommon.CurveFilter
{
    [DataContract]
    public class CurveFilterSectionEntity
    {
        /// <summary>
        /// Backing store for FilterSectionItems, created on first read rather than in the
        /// constructors.
        /// </summary>
        private List<CurveFilterSectionItemEntity> _filterSectionItems;

        /// <summary>
        /// Chains with a null injection, so the section is not an injection section and has no
        /// user-defined variable key.
        /// </summary>
        public CurveFilterSectionEntity(CurveFilterSectionType curveFilterSectionType, bool isExpanded) : this(curveFilterSectionType, isExpanded, null)
        {
        }

        /// <summary>
        /// Chains with a null variable key and false for the numeric flag.
        /// </summary>
        public CurveFilterSectionEntity(CurveFilterSectionType curveFilterSectionType, bool isExpanded, InjectionTypeAndIndexEntity injectionTypeAndIndex) : this(curveFilterSectionType, isExpanded, injectionTypeAndIndex, null, false)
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

        /// <summary>
        /// True exactly when InjectionTypeAndIndex is non-null, so a section built with the
        /// two-argument constructor reports false.
        /// </summary>
        public bool IsInjectionCurveFilterSectionEntity => InjectionTypeAndIndex != null;

        [DataMember]
        public bool IsExpanded { get; set; }

        [DataMember]
        public List<CurveFilterSectionItemEntity> FilterSectionItems => _filterSectionItems ?? (_filterSectionItems = new List<CurveFilterSectionItemEntity>());

        /// <summary>
        /// No constructor sets this, so it stays Guid.Empty until assigned.
        /// </summary>
        [DataMember]
        public Guid Run { get; set; }

        [DataMember]
        public string UserDefinedVariableKey { get; set; }

        [DataMember]
        public bool IsNumericalUserDefinedVariable { get; set; }

        /// <summary>
        /// Transient. not saved. Only used for Selection.
        /// </summary>
        public IEnumerable<CurveFilterSectionItemKeyEntity> PreselectedFilterSectionItemKeys { get; set; }
    }
}
