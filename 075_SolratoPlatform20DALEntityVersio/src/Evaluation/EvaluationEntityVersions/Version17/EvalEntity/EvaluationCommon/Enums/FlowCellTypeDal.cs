/*
 * Flow cell choices as a data contract enum with explicit values 0 to 7, serialized by member
 * name; single cells and subtracted pairs are interleaved, so Three is 3 while
 * TwoSubtractedWithOne is 2.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.Enums
{
    [DataContract]
    public enum FlowCellTypeDal
    {
        [EnumMember]
        One = 0,
        [EnumMember]
        Two = 1,
        [EnumMember]
        TwoSubtractedWithOne = 2,
        [EnumMember]
        Three = 3,
        [EnumMember]
        Four = 4,
        [EnumMember]
        FourSubtractedWithThree = 5,
        [EnumMember]
        ThreeSubtractedWithOne = 6, // == SensorChip's SubtractionType to go from 1 to 3
        [EnumMember]
        FourSubtractedWithOne = 7 // == SensorChip's SubtractionType to go from 1 to 4
    }
}
