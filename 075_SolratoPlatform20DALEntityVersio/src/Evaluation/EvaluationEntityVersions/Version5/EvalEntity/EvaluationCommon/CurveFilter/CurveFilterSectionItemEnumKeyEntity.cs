/*
 * A filter item key holding an enum value of any enum type. Because Value is declared as
 * System.Enum, data contract serialization needs the concrete enum types listed as known types. An
 * enum type not listed here is not recognised by the serializer unless it is made known some other
 * way.
 */
using System;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.EvaluationCommon.CurveFilter
{
    [KnownType(typeof(ControlTypeDal))]
    [KnownType(typeof(FlowCellTypeDal))]
    [KnownType(typeof(StepPurposeTypeDal))]
    [KnownType(typeof(SensorgramTypeDal))]
    [DataContractAttribute]
    public class CurveFilterSectionItemEnumKeyEntity : CurveFilterSectionItemKeyEntity
    {
        [DataMemberAttribute]
        public Enum Value { get; set; }

        public CurveFilterSectionItemEnumKeyEntity(Enum value)
        {
            Value = value;
        }

        /// <summary>
        /// Sets IsMissingInjection after construction through an object initializer. The public
        /// constructor leaves it at its default.
        /// </summary>
        public static CurveFilterSectionItemEnumKeyEntity CreateCurveFilterSectionItemEnumKeyEntity(Enum value,
            bool isMissingInjection)
        {
            return new CurveFilterSectionItemEnumKeyEntity(value){IsMissingInjection = isMissingInjection};
        }
    }
}
