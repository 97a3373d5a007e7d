/*
 * Abstract base for filter keys. Its KnownType attributes let DataContract serialization write and
 * read the four listed concrete key types through this base type.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.CurveFilter
{
	[DataContract]
	[KnownType(typeof(CurveFilterSectionItemStringKeyEntity))]
	[KnownType(typeof(CurveFilterSectionItemFloatKeyEntity))]
	[KnownType(typeof(CurveFilterSectionItemIntegerKeyEntity))]
	[KnownType(typeof(CurveFilterSectionItemConcentrationsKeyEntity))]
	public abstract class CurveFilterSectionItemKeyEntity
	{
		public override bool Equals(object obj)
		{
			// Base equality always returns false, even for the same instance, so a subclass that
			// does not override Equals never matches anything.
			return false;
		}

		public override int GetHashCode()
		{
			return 0;
		}
	}
}
