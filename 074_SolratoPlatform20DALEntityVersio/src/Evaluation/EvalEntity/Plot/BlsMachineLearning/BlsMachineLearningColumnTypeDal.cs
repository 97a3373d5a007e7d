/*
 * Machine-learning column kinds in the empty XML namespace; each is an EnumMember, and any added
 * member needs one to be writable.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.BlsMachineLearning
{
    [DataContract(Namespace = "")]
    public enum BlsMachineLearningColumnTypeDal
    {
        [EnumMember]
        ShapeQuality,
        [EnumMember]
        Classification,
        [EnumMember]
        PredictCertainty,
        [EnumMember]
        BaselineShift,
        [EnumMember]
        RelativeBindingToReference
    }
}
