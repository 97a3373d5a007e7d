/*
 * Lists the BlsMachineLearning column kinds as a data contract with an empty XML namespace. Values
 * serialize by member name, so member names must stay stable.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.BlsMachineLearning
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
