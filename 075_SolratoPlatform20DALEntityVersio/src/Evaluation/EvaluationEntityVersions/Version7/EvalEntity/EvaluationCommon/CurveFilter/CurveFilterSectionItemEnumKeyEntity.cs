/*
 * Filter item key whose value is any enum, boxed as System.Enum.
 */
using System;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon.Enums;


namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon.CurveFilter
{
    /// <summary>
    /// Because Value is typed as Enum, each concrete enum type must be listed. These four
    /// round-trip; a value of any other enum type fails to serialize.
    /// </summary>
    [DataContract]
    [KnownType(typeof(SensorgramTypeDal))]
    [KnownType(typeof(StepPurposeTypeDal))]
    [KnownType(typeof(ControlTypeDal))]
    [KnownType(typeof(FlowCellTypeDal))]
    public class CurveFilterSectionItemEnumKeyEntity : CurveFilterSectionItemKeyEntity
    {
        [DataMember]
        public Enum Value { get; set; }


        public CurveFilterSectionItemEnumKeyEntity(Enum value)
        {
            Value = value;
        }


        /// <summary>
        /// Builds the key as the constructor does, then sets IsMissingInjection.
        /// </summary>
        public static CurveFilterSectionItemEnumKeyEntity CreateCurveFilterSectionItemEnumKeyEntity(Enum value, bool isMissingInjection)
        {
            return new CurveFilterSectionItemEnumKeyEntity(value) {IsMissingInjection = isMissingInjection};
        }
    }
}
