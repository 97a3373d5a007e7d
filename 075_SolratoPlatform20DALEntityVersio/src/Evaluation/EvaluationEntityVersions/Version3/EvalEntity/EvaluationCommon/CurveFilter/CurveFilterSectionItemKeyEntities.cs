using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.CurveFilter
{
    // The filter keys of version 3 that the base key lists as known types, with value equality like the integer key.
    [DataContract]
    public class CurveFilterSectionItemStringKeyEntity : CurveFilterSectionItemKeyEntity
    {
        public CurveFilterSectionItemStringKeyEntity(string value)
        {
            Value = value;
        }

        [DataMember]
        public string Value { get; set; }

        protected bool Equals(CurveFilterSectionItemStringKeyEntity other)
        {
            return Value == other.Value;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((CurveFilterSectionItemStringKeyEntity)obj);
        }

        public override int GetHashCode()
        {
            return Value == null ? 0 : Value.GetHashCode();
        }
    }

    [DataContract]
    public class CurveFilterSectionItemFloatKeyEntity : CurveFilterSectionItemKeyEntity
    {
        public CurveFilterSectionItemFloatKeyEntity(float? value)
        {
            Value = value;
        }

        [DataMember]
        public float? Value { get; set; }

        protected bool Equals(CurveFilterSectionItemFloatKeyEntity other)
        {
            return Value == other.Value;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((CurveFilterSectionItemFloatKeyEntity)obj);
        }

        public override int GetHashCode()
        {
            return Value.GetHashCode();
        }
    }

    [DataContract]
    public class CurveFilterSectionItemConcentrationsKeyEntity : CurveFilterSectionItemKeyEntity
    {
        public CurveFilterSectionItemConcentrationsKeyEntity(CurveFilterSectionItemConcentrationsKeyValueEntity value)
        {
            Value = value;
        }

        [DataMember]
        public CurveFilterSectionItemConcentrationsKeyValueEntity Value { get; set; }

        protected bool Equals(CurveFilterSectionItemConcentrationsKeyEntity other)
        {
            return Equals(Value, other.Value);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((CurveFilterSectionItemConcentrationsKeyEntity)obj);
        }

        public override int GetHashCode()
        {
            return Value == null ? 0 : Value.GetHashCode();
        }
    }
}
