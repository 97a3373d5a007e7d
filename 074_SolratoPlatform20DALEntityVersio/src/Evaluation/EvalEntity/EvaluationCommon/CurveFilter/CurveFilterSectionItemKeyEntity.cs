/*
 * Base class for all filter item keys. The KnownType list lets a key declared as this abstract
 * type serialize as any of the five listed subclasses.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter
{
	[DataContract]
	[KnownType(typeof(CurveFilterSectionItemStringKeyEntity))]
	[KnownType(typeof(CurveFilterSectionItemFloatKeyEntity))]
	[KnownType(typeof(CurveFilterSectionItemIntegerKeyEntity))]
	[KnownType(typeof(CurveFilterSectionItemConcentrationsKeyEntity))]
	[KnownType(typeof(CurveFilterSectionItemEnumKeyEntity))]
	public abstract class CurveFilterSectionItemKeyEntity
	{
		/// <summary>
		/// The internal setter limits writes to this assembly, as in the subclasses' Create
		/// factories.
		/// </summary>
		[DataMember]
		public virtual bool IsMissingInjection { get; internal set; }
	}
}
