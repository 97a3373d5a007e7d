/*
 * Machine learning table columns as a data contract with fixed numbers 0 to 4, ShapeQuality first
 * and the default; every member has EnumMember so it is serialized by name.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.Plot.BlsMachineLearning
{
    [DataContract(Namespace = "")]
    public enum BlsMachineLearningColumnTypeDal
    {
        [EnumMember]
        ShapeQuality = 0,
        [EnumMember]
        Classification = 1,
        [EnumMember]
        PredictCertainty = 2,
        [EnumMember]
        BaselineShift = 3,
        [EnumMember]
        RelativeBindingToReference = 4
    }
}
