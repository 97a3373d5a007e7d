/*
 * A filter item key that holds an enum value, with value-based equality, so two keys holding the
 * same enum member compare equal and hash alike. The known types name four enum types the
 * serializer can write into the Enum-typed Value.
 */
using System;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.CurveFilter
{
    [DataContract]
    [KnownType(typeof(StepPurposeTypeDal))]
    [KnownType(typeof(SensorgramTypeDal))]
    [KnownType(typeof(ControlTypeDal))]
    [KnownType(typeof(FlowCellTypeDal))]
    public class CurveFilterSectionItemEnumKeyEntity : CurveFilterSectionItemKeyEntity
    {
        protected bool Equals(CurveFilterSectionItemEnumKeyEntity other)
        {
            // Static object.Equals handles null on either side. For boxed enums it also requires
            // the same enum type, so equal underlying numbers from two different enums do not
            // match.
            return Equals(Value, other.Value);
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != this.GetType()) return false;
            return Equals((CurveFilterSectionItemEnumKeyEntity) obj);
        }

        public override int GetHashCode()
        {
            // A null Value hashes to 0.
            return Value?.GetHashCode() ?? 0;
        }

        [DataMember]
        public Enum Value { get; set; }

        public CurveFilterSectionItemEnumKeyEntity(Enum value)
        {
            Value = value;
        }
    }
}
