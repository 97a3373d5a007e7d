/*
 * Describes one filter section: its type, an optional injection type and index, an optional
 * user-defined variable key, a run id and the items that can be included or excluded. The shorter
 * constructors chain to the full one, filling the missing arguments with null and false. With
 * DataContract, only members marked DataMember take part in serialization.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveInjection;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter
{
	[DataContract]
	public class CurveFilterSectionEntity
	{
		private List<CurveFilterSectionItemEntity> _filterSectionItems;

		/// <summary>
		/// Leaves the section without an injection and without a user-defined variable.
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
		/// Receives the values from both shorter overloads. Run is never set here, so it stays
		/// Guid.Empty until assigned.
		/// </summary>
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
		/// Derived on every read rather than stored, so it always matches whether
		/// InjectionTypeAndIndex is null.
		/// </summary>
		public bool IsInjectionCurveFilterSectionEntity
		{
			get { return InjectionTypeAndIndex != null; }
		}

		[DataMember]
		public bool IsExpanded { get; set; }

		[DataMember]
		public List<CurveFilterSectionItemEntity> FilterSectionItems
		{
			// Lazily creates the list, which covers the case where the field was never
			// initialised.
			get { return _filterSectionItems ?? (_filterSectionItems = new List<CurveFilterSectionItemEntity>()); }
		}

		[DataMember]
		public Guid Run { get; set; }

		[DataMember]
		public string UserDefinedVariableKey { get; set; }

		[DataMember]
		public bool IsNumericalUserDefinedVariable { get; set; }

		/// <summary>
		/// Not marked DataMember, so DataContract serialization skips it, and it is null unless
		/// assigned.
		/// </summary>
		public IEnumerable<CurveFilterSectionItemKeyEntity> PreselectedFilterSectionItemKeys { get; set; }
	}
}
