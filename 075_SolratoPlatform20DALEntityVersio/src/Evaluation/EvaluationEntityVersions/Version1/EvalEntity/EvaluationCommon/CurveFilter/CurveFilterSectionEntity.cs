/*
 * Describes one filter section by its section type, an optional injection reference and an
 * optional user-defined variable key, together with the items it holds. The three constructors
 * chain downward, and each fills the arguments it lacks with null or false. A section built
 * without an injection reference is therefore not an injection section. Members marked as data
 * members take part in data contract serialization; the preselected keys and the injection flag do
 * not.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.CurveInjection;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.CurveFilter
{
    [DataContract]
    public class CurveFilterSectionEntity
    {
        #region private members

        private List<CurveFilterSectionItemEntity> _filterSectionItems;

        #endregion

        /// <summary>
        /// Chains with a null injection reference, so IsInjectionCurveFilterSectionEntity reads
        /// false for sections built this way.
        /// </summary>
        public CurveFilterSectionEntity(CurveFilterSectionType curveFilterSectionType, bool isExpanded)
            : this(curveFilterSectionType, isExpanded, null)
        {
        }

        /// <summary>
        /// Passes a null variable key and false for the numerical flag, which marks the section as
        /// not tied to a user-defined variable.
        /// </summary>
        public CurveFilterSectionEntity(
            CurveFilterSectionType curveFilterSectionType, 
            bool isExpanded, 
            InjectionTypeAndIndexEntity injectionTypeAndIndex)
            : this(curveFilterSectionType, isExpanded, injectionTypeAndIndex, null, false)
        {
        }

        /// <summary>
        /// Only this constructor assigns properties, and the other two reach it by chaining, so any
        /// new initialization belongs here.
        /// </summary>
        public CurveFilterSectionEntity(
            CurveFilterSectionType curveFilterSectionType,
            bool isExpanded,
            InjectionTypeAndIndexEntity injectionTypeAndIndex,
            string userDefinedVariableKey,
            bool isNumericalUserDefinedVariable)
        {
            CurveFilterSectionType = curveFilterSectionType;
            IsExpanded = isExpanded;
            InjectionTypeAndIndex = injectionTypeAndIndex;
            UserDefinedVariableKey = userDefinedVariableKey;
            IsNumericalUserDefinedVariable = isNumericalUserDefinedVariable;
        }

        #region properties

        [DataMember]
        public CurveFilterSectionType CurveFilterSectionType { get; set; }

        [DataMember]
        public InjectionTypeAndIndexEntity InjectionTypeAndIndex { get; set; }

        /// <summary>
        /// Returns true if this curvefilter section belongs to a injection group
        /// </summary>
        public bool IsInjectionCurveFilterSectionEntity
        {
            // Worked out on every read from whether an injection reference is present; it is
            // neither stored nor serialized, so it follows later changes to InjectionTypeAndIndex.
            get { return InjectionTypeAndIndex != null; }
        }

        [DataMember]
        public bool IsExpanded { get; set; }

        [DataMember]
        public List<CurveFilterSectionItemEntity> FilterSectionItems
        {
            // There is no setter, so callers change items by changing the returned list. No
            // constructor sets the field, so the list comes into being on the first read.
            get { return _filterSectionItems ?? (_filterSectionItems = new List<CurveFilterSectionItemEntity>()); }
        }

        /// <summary>
        /// No constructor sets this value; it keeps the Guid default until it is assigned.
        /// </summary>
        [DataMember]
        public Guid Run { get; set; }

        /// <summary>
        /// Will only be filled if the curvefiltersection is referring to a userdefined variable
        /// </summary>
        [DataMember]
        public string UserDefinedVariableKey { get; set; }

        /// <summary>
        /// Set only through the five-argument constructor or the setter; the shorter constructors
        /// leave it false.
        /// </summary>
        [DataMember]
        public bool IsNumericalUserDefinedVariable { get; set; }

        /// <summary>
        /// Not a data member, so data contract serialization does not carry it. Nothing here sets
        /// it, so it may be null.
        /// </summary>
        public IEnumerable<CurveFilterSectionItemKeyEntity> PreselectedFilterSectionItemKeys { get; set; }

        #endregion
    }
}
