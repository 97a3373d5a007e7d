/*
 * Describes one section of the curve filter: which kind of section it is, whether it is expanded,
 * and the items that can each be included or excluded. A section belongs to an injection when
 * InjectionTypeAndIndex is set, or to a user-defined variable when UserDefinedVariableKey is set.
 * Members marked DataMember take part in DataContract serialization; the preselected keys do not.
 * The constructors chain to the five-argument one, filling the fields a caller leaves out with
 * null or false.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.CurveInjection;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.CurveFilter
{
    [DataContract]
    public class CurveFilterSectionEntity
    {
        /// <summary>
        /// Backing list for FilterSectionItems. It stays null until the property is first read.
        /// </summary>
        private List<CurveFilterSectionItemEntity> _filterSectionItems;

        /// <summary>
        /// For sections tied to neither an injection nor a user-defined variable: injection and
        /// variable key become null and the numeric flag false.
        /// </summary>
        public CurveFilterSectionEntity(CurveFilterSectionType curveFilterSectionType, bool isExpanded) : this(curveFilterSectionType, isExpanded, null)
        {
        }

        /// <summary>
        /// For injection sections: passing a non-null injectionTypeAndIndex makes
        /// IsInjectionCurveFilterSectionEntity true.
        /// </summary>
        public CurveFilterSectionEntity(CurveFilterSectionType curveFilterSectionType, bool isExpanded, InjectionTypeAndIndexEntity injectionTypeAndIndex) :
            this(curveFilterSectionType, isExpanded, injectionTypeAndIndex, null, false) {}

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
        /// Derived on every read rather than stored, so it follows any later change to
        /// InjectionTypeAndIndex.
        /// </summary>
        public bool IsInjectionCurveFilterSectionEntity => InjectionTypeAndIndex != null;

        [DataMember]
        public bool IsExpanded { get; set; }

        /// <summary>
        /// Creates the list on first read and then keeps returning that same instance, so it never
        /// returns null and does not rely on any constructor having run. Change the section's items
        /// by adding to or removing from this list.
        /// </summary>
        [DataMember]
        public List<CurveFilterSectionItemEntity> FilterSectionItems => _filterSectionItems ?? (_filterSectionItems = new List<CurveFilterSectionItemEntity>());

        [DataMember]
        public Guid Run { get; set; }

        [DataMember]
        public string UserDefinedVariableKey { get; set; }

        [DataMember]
        public bool IsNumericalUserDefinedVariable { get; set; }

        /// <summary>
        /// Has no DataMember attribute, so DataContract serialization leaves it out and it exists
        /// only in memory.
        /// </summary>
        public IEnumerable<CurveFilterSectionItemKeyEntity> PreselectedFilterSectionItemKeys { get; set; }
    }
}
