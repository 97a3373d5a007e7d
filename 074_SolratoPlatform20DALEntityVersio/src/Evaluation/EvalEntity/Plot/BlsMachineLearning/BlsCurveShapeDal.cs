/*
 * Curve shape values in the empty XML namespace; Good is zero, so an unset field reads Good, not
 * None.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.BlsMachineLearning
{
    [DataContract(Namespace = "")]
    public enum BlsCurveShapeDal
    {
        [EnumMember]
        Good,
        [EnumMember]
        Poor,
        [EnumMember]
        Uncertain,
        [EnumMember]
        Na,
        [EnumMember]
        None
    }
}
