/*
 * Describes one section of a curve filter and the items it includes or excludes, serialized as a
 * data contract. A section has a section type and may be tied to an injection, a run identifier or
 * a user-defined variable key. The three constructors chain so that each one ends in the
 * five-argument form. The item list is created lazily and has no setter, so callers fill it
 * through the list the getter returns.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.CurveInjection;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.CurveFilter
{
	[DataContract]
	public class CurveFilterSectionEntity
	{
		private List<CurveFilterSectionItemEntity> _filterSectionItems;

		/// <summary>
		/// Builds a section with no injection, no user-defined variable key and the numeric flag
		/// false.
		/// </summary>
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

		/// <summary>
		/// True exactly when an injection is attached. The constructors set it only when a non-null
		/// injection is passed in.
		/// </summary>
		public bool IsInjectionCurveFilterSectionEntity
		{
			get { return InjectionTypeAndIndex != null; }
		}

		[DataMember]
		public bool IsExpanded { get; set; }

		/// <summary>
		/// Reading this property always yields a list, because the first read stores a new empty
		/// list in the backing field.
		/// </summary>
		[DataMember]
		public List<CurveFilterSectionItemEntity> FilterSectionItems
		{
			get { return _filterSectionItems ?? (_filterSectionItems = new List<CurveFilterSectionItemEntity>()); }
		}

		/// <summary>
		/// No constructor sets Run, so callers must assign it after construction.
		/// </summary>
		[DataMember]
		public Guid Run { get; set; }

		[DataMember]
		public string UserDefinedVariableKey { get; set; }

		[DataMember]
		public bool IsNumericalUserDefinedVariable { get; set; }

		/// <summary>
		/// This property is not a DataMember, so the data contract serializer does not write the
		/// preselected keys.
		/// </summary>
		public IEnumerable<CurveFilterSectionItemKeyEntity> PreselectedFilterSectionItemKeys { get; set; }
	}
}
