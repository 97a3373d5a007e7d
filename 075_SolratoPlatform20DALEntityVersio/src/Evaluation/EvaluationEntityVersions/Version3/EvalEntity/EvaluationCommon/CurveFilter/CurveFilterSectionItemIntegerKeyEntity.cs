/*
 * An integer filter key with value equality: two keys are equal when both have exactly this
 * runtime type and hold the same nullable value.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.CurveFilter
{
	[DataContract]
	public class CurveFilterSectionItemIntegerKeyEntity : CurveFilterSectionItemKeyEntity
	{
		public CurveFilterSectionItemIntegerKeyEntity(int? value)
		{
			Value = value;
		}

		[DataMember]
		public int? Value { get; set; }

		protected bool Equals(CurveFilterSectionItemIntegerKeyEntity other)
		{
			return Value == other.Value;
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			// Compares exact runtime types, so an instance of a derived type never equals an
			// instance of this type, even with the same value.
			if (obj.GetType() != this.GetType()) return false;
			return Equals((CurveFilterSectionItemIntegerKeyEntity) obj);
		}

		public override int GetHashCode()
		{
			// A null Value hashes to 0, which keeps the hash consistent with two null values being
			// equal.
			return Value.GetHashCode();
		}
	}
}
