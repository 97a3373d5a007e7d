/*
 * Filter key whose value is any enum, stored as System.Enum. Because the declared type is Enum,
 * the KnownType attributes list the four enum types that the data contract serializer is told
 * about for Value. Unlike the concentrations key, the constructor is public; the factory
 * additionally sets IsMissingInjection.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.EvaluationCommon.CurveFilter
{
    [DataContract]
    [KnownType(typeof(StepPurposeTypeDal))]
    [KnownType(typeof(SensorgramTypeDal))]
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

        public static CurveFilterSectionItemEnumKeyEntity CreateCurveFilterSectionItemEnumKeyEntity(Enum value, bool isMissingInjection)
        {
            return new CurveFilterSectionItemEnumKeyEntity(value) {IsMissingInjection = isMissingInjection};
        }
    }
}
