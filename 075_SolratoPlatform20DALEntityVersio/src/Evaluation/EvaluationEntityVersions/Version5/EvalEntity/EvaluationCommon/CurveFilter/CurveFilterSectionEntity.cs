/*
 * Describes one section of a curve filter: its section type, an optional injection it is tied to,
 * an optional user-defined variable key, and the items the section offers for inclusion. The three
 * constructors chain down to the five-argument one, passing null and false for whatever the
 * shorter ones leave out. Only members marked as data members take part in data contract
 * serialization, so IsInjectionCurveFilterSectionEntity and PreselectedFilterSectionItemKeys are
 * not written out.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.EvaluationCommon.CurveInjection;
using System.Runtime.Serialization;
  
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.EvaluationCommon.CurveFilter
{
    [DataContractAttribute]
    public class CurveFilterSectionEntity
    {
        /// <summary>
        /// Chains with a null injection, so IsInjectionCurveFilterSectionEntity reads false for
        /// sections made this way.
        /// </summary>
        public CurveFilterSectionEntity(CurveFilterSectionType curveFilterSectionType, bool isExpanded) : this(curveFilterSectionType, isExpanded, null)
        {           
        }

        public CurveFilterSectionEntity(CurveFilterSectionType curveFilterSectionType, bool isExpanded, InjectionTypeAndIndexEntity injectionTypeAndIndex) :
            this(curveFilterSectionType, isExpanded, injectionTypeAndIndex, null, false)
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

        [DataMemberAttribute]
        public CurveFilterSectionType CurveFilterSectionType { get; set; }

        [DataMemberAttribute]
        public InjectionTypeAndIndexEntity InjectionTypeAndIndex { get; set; }

        public bool IsInjectionCurveFilterSectionEntity
        {
            // Computed from InjectionTypeAndIndex on every read rather than stored, so assigning
            // InjectionTypeAndIndex later changes this result.
            get { return InjectionTypeAndIndex != null; }
        }

        [DataMemberAttribute]
        public bool IsExpanded { get; set; }

        private List<CurveFilterSectionItemEntity> _filterSectionItems;
        [DataMemberAttribute]

        public List<CurveFilterSectionItemEntity> FilterSectionItems
        {
            // Get-only and created empty on first read; callers add and remove items on the
            // returned list instead of replacing it.
            get { return _filterSectionItems ?? (_filterSectionItems = new List<CurveFilterSectionItemEntity>()); }
        }

        /// <summary>
        /// No constructor sets Run, so it stays Guid.Empty until assigned.
        /// </summary>
        [DataMemberAttribute]
        public Guid Run { get; set; }

        [DataMemberAttribute]
        public string UserDefinedVariableKey { get; set; }

        [DataMemberAttribute]
        public bool IsNumericalUserDefinedVariable { get; set; }
     
        /// <summary>
        /// Not a data member, so its value does not survive a data contract round trip.
        /// </summary>
        public IEnumerable<CurveFilterSectionItemKeyEntity> PreselectedFilterSectionItemKeys { get; set; }
    }
}
