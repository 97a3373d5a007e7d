/*
 * A filter item key that holds any enum value, serialized as a data contract. Value is declared as
 * System.Enum, so the KnownType attributes name the enum types the serializer may find there. The
 * static factory also sets IsMissingInjection, which the public constructor leaves false.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.CurveFilter
{
    [DataContract]
    [KnownType(typeof(Enums.StepPurposeTypeDal))]
    [KnownType(typeof(Enums.SensorgramTypeDal))]
    [KnownType(typeof(Enums.ControlTypeDal))]
    [KnownType(typeof(Enums.FlowCellTypeDal))]
    public class CurveFilterSectionItemEnumKeyEntity : CurveFilterSectionItemKeyEntity
    {
        [DataMember]
        public System.Enum Value { get; set; }

        public CurveFilterSectionItemEnumKeyEntity(System.Enum value)
        {
            Value = value;
        }

        public static CurveFilterSectionItemEnumKeyEntity
            CreateCurveFilterSectionItemEnumKeyEntity(System.Enum value, bool isMissingInjection)
        {
            return new CurveFilterSectionItemEnumKeyEntity(value) { IsMissingInjection = isMissingInjection };
        }
    }
}
