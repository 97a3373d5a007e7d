/*
 * Abstract base for the filter item keys, holding the shared IsMissingInjection flag. Each
 * concrete key type is listed as known, so a member typed as this base can serialize any of them.
 */
using System;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.CurveFilter
{
	[DataContract]
	[KnownType(typeof(CurveFilterSectionItemStringKeyEntity))]
	[KnownType(typeof(CurveFilterSectionItemFloatKeyEntity))]
	[KnownType(typeof(CurveFilterSectionItemIntegerKeyEntity))]
	[KnownType(typeof(CurveFilterSectionItemConcentrationsKeyEntity))]
	[KnownType(typeof(CurveFilterSectionItemEnumKeyEntity))]
	public abstract class CurveFilterSectionItemKeyEntity
	{
		protected CurveFilterSectionItemKeyEntity()
		{ }

		#region IsMissingInjection
		/// <summary>
		/// The setter is internal, so code outside this assembly sets the flag through the
		/// subclasses' Create methods, and the property is virtual so a subclass may override it.
		/// </summary>
		[DataMember]
		public virtual bool IsMissingInjection { get; internal set; }
		#endregion IsMissingInjection
	}
}
