/*
 * Curve kinds serialized by member name through EnumMember; None has value zero and is the
 * default, and renaming a member changes its serialized form.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Enums
{
    using System.Runtime.Serialization;

    [DataContract]
    public enum CurveTypeDal
    {
        [EnumMember]
        None,
        [EnumMember]
        Sensorgram,
        [EnumMember]
        Temperature,
        [EnumMember]
        Generic,
        [EnumMember]
        Rmin,
        [EnumMember]
        Dip,
        [EnumMember]
        SensorgramReferenceSubtracted,
        [EnumMember]
        SensorgramOther,
    }
}
