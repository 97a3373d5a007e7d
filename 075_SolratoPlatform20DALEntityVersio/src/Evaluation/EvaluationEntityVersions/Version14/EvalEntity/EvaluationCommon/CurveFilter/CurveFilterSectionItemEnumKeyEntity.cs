/*
 * Filter item key whose value is typed as System.Enum. It is created either directly or through a
 * factory that also sets IsMissingInjection. Because the declared type is Enum, the KnownType
 * attributes name the four enum types DataContractSerializer may meet in Value. An enum of any
 * other type is rejected by data-contract serialization.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.Enums;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.CurveFilter
{
    [DataContract]
    [KnownType(typeof(StepPurposeTypeDal))]
    [KnownType(typeof(SensorgramTypeDal))]
    [KnownType(typeof(ControlTypeDal))]
    [KnownType(typeof(FlowCellTypeDal))]
    [Serializable]
    public class CurveFilterSectionItemEnumKeyEntity : CurveFilterSectionItemKeyEntity
    {
        [DataMember]
        public Enum Value { get; set; }

        public CurveFilterSectionItemEnumKeyEntity(Enum value)
        {
            Value = value;
        }

        public static CurveFilterSectionItemEnumKeyEntity CreateCurveFilterSectionItemEnumKeyEntity(Enum value, bool isMissingInjection)
        {
            return new CurveFilterSectionItemEnumKeyEntity(value) {IsMissingInjection = isMissingInjection};
        }
    }
}
