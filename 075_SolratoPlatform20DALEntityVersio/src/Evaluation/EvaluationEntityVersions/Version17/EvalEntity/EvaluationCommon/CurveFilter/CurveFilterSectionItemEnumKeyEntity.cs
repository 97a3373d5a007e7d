/*
 * Filter item key that holds any enum value. The factory calls the constructor and also sets the
 * inherited IsMissingInjection flag.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.Enums;
using System;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.CurveFilter {
    /// <summary>
    /// Value is typed as Enum, so the data-contract serializer can only handle the runtime enum
    /// types listed here. Storing a value of any other enum type needs a matching KnownType entry.
    /// </summary>
    [DataContract]
    [KnownType(typeof(StepPurposeTypeDal))]
    [KnownType(typeof(SensorgramTypeDal))]
    [KnownType(typeof(ControlTypeDal))]
    [KnownType(typeof(FlowCellTypeDal))]
    public class CurveFilterSectionItemEnumKeyEntity : CurveFilterSectionItemKeyEntity {
        [DataMember]
        public Enum Value { get; set; }

        public CurveFilterSectionItemEnumKeyEntity(Enum value) {
            Value = value;
        }

        public static CurveFilterSectionItemEnumKeyEntity CreateCurveFilterSectionItemEnumKeyEntity(Enum value, bool isMissingInjection) {
            return new CurveFilterSectionItemEnumKeyEntity(value) {IsMissingInjection = isMissingInjection};
        }
    }
}
