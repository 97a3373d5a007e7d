/*
 * Describes one section of a curve filter: its type, an optional injection, its expanded state, a
 * run, an optional user-defined variable key, and the items it holds. The constructors chain down
 * to the five-argument one, with the shorter forms passing null for the injection and the key and
 * false for the numeric flag. Members marked DataMember take part in DataContract serialization;
 * IsInjectionCurveFilterSectionEntity and PreselectedFilterSectionItemKeys are unmarked and so are
 * not written.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.CurveInjection;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.CurveFilter
{
#pragma warning disable 618, CS1591
	[DataContract]
	public class CurveFilterSectionEntity
	{
		private List<CurveFilterSectionItemEntity> _filterSectionItems;

		/// <summary>
		/// Passes a null injection, so a section built this way reports
		/// IsInjectionCurveFilterSectionEntity as false.
		/// </summary>
		public CurveFilterSectionEntity(CurveFilterSectionType curveFilterSectionType, bool isExpanded)
			: this(curveFilterSectionType, isExpanded, null)
		{ }

		public CurveFilterSectionEntity(CurveFilterSectionType curveFilterSectionType, bool isExpanded, InjectionTypeAndIndexEntity injectionTypeAndIndex)
			: this(curveFilterSectionType, isExpanded, injectionTypeAndIndex, null, false)
		{ }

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
		/// Computed each time rather than stored: it is true exactly when InjectionTypeAndIndex is
		/// non-null.
		/// </summary>
		public bool IsInjectionCurveFilterSectionEntity { get { return InjectionTypeAndIndex != null; } }

		[DataMember]
		public bool IsExpanded { get; set; }

		[DataMember]
		public List<CurveFilterSectionItemEntity> FilterSectionItems { get { return _filterSectionItems ?? (_filterSectionItems = new List<CurveFilterSectionItemEntity>()); } }

		/// <summary>
		/// No constructor sets Run, so it has to be assigned on its own.
		/// </summary>
		[DataMember]
		public Guid Run { get; set; }

		/// <summary>
		/// Gets or sets the user defined variable key.
		/// </summary>
		[DataMember]
		public string UserDefinedVariableKey { get; set; }

		/// <summary>
		/// Gets a value indicating whether true if this instance is numerical user defined variable.
		/// </summary>
		[DataMember]
		public bool IsNumericalUserDefinedVariable { get; set; }

		/// <summary>
		/// This field references CurveFilterSectionItem keys by CurveFilterSectionType.signatureTemplate.
		/// </summary>
		public IEnumerable<CurveFilterSectionItemKeyEntity> PreselectedFilterSectionItemKeys { get; set; }
	}
#pragma warning restore 618, CS1591
}
