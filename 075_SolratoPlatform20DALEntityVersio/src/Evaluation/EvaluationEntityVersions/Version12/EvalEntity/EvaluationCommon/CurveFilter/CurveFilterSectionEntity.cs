/*
 * Describes one section of a curve filter: its section type, its expanded state and its items,
 * each marked as included or not. A section can also carry the injection type and index or the
 * user-defined variable it belongs to. The three constructors chain, and each shorter one passes
 * null or false for the values it omits.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.CurveInjection;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.CurveFilter
{
    [DataContract]
    public class CurveFilterSectionEntity
    {
        /// <summary>
        /// Without an injection argument, IsInjectionCurveFilterSectionEntity reads false.
        /// </summary>
        public CurveFilterSectionEntity(CurveFilterSectionType curveFilterSectionType, bool isExpanded)
            : this(curveFilterSectionType, isExpanded, null)
        {
        }

        public CurveFilterSectionEntity(CurveFilterSectionType curveFilterSectionType, bool isExpanded, InjectionTypeAndIndexEntity injectionTypeAndIndex)
            : this(curveFilterSectionType, isExpanded, injectionTypeAndIndex, null, false)
        {
        }
        
        /// <summary>
        /// No constructor sets Run, and PreselectedFilterSectionItemKeys stays null until assigned.
        /// </summary>
        public CurveFilterSectionEntity(CurveFilterSectionType curveFilterSectionType, bool isExpanded, InjectionTypeAndIndexEntity injectionTypeAndIndex, string userDefinedVariableKey, bool isNumericalUserDefinedVariable)
        {
            this.CurveFilterSectionType = curveFilterSectionType;
            this.IsExpanded = isExpanded;
            this.InjectionTypeAndIndex = injectionTypeAndIndex;
            this.UserDefinedVariableKey = userDefinedVariableKey;
            this.IsNumericalUserDefinedVariable = isNumericalUserDefinedVariable;
        }

		#region CurveFilterSectionType
		[DataMember]
		public CurveFilterSectionType CurveFilterSectionType { get; set; }
		#endregion CurveFilterSectionType

        #region InjectionTypeAndIndex
        [DataMember]
        public InjectionTypeAndIndexEntity InjectionTypeAndIndex { get; set; }

        /// <summary>
        /// This value is computed from InjectionTypeAndIndex rather than stored, and with no
        /// DataMember attribute it is not part of the contract.
        /// </summary>
        public bool IsInjectionCurveFilterSectionEntity
        {
            get { return InjectionTypeAndIndex != null; }
        }
        #endregion InjectionTypeAndIndex

        [DataMember]
        public bool IsExpanded { get; set; }

        #region FilterSectionItem
        private List<CurveFilterSectionItemEntity> _filterSectionItems;
        [DataMember]
        public List<CurveFilterSectionItemEntity> FilterSectionItems
        {
            // There is no setter, so the list is created on first read and can only be filled,
            // never replaced.
            get { return _filterSectionItems ?? (_filterSectionItems = new List<CurveFilterSectionItemEntity>()); }
        }
        #endregion FilterSectionItem
        
        [DataMember]
        public Guid Run { get; set; }

        #region UserDefinedVariableKey
        [DataMember]
        public string UserDefinedVariableKey { get; set; }
        #endregion UserDefinedVariableKey

        #region IsNumericalUserDefinedVariable
        [DataMember]
        public bool IsNumericalUserDefinedVariable { get; set; }
        #endregion IsNumericalUserDefinedVariable

        /// <summary>
        /// Without a DataMember attribute, this property is left out when the data contract is
        /// serialized.
        /// </summary>
        public IEnumerable<CurveFilterSectionItemKeyEntity> PreselectedFilterSectionItemKeys { get; set; }
    }
}
