/*
 * Filter key holding an enum value of any type. The data contract declares only four enum types as
 * known. Those four can be restored from serialized data into the Enum-typed Value.
 */
using System;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveFilter
{
    /// <summary>
    /// Value is typed System.Enum, so each stored enum's runtime type is written with it. These
    /// four entries are the enum types the serializer is told to expect.
    /// </summary>
    [DataContract]
    [KnownType(typeof(StepPurposeTypeDal))]
    [KnownType(typeof(SensorgramTypeDal))]
    [KnownType(typeof(ControlTypeDal))]
    [KnownType(typeof(FlowCellTypeDal))]
    public class CurveFilterSectionItemEnumKeyEntity : CurveFilterSectionItemKeyEntity
    {
        /// <summary>
        /// Holds the enum boxed as System.Enum. Comparing two keys needs Equals on the values, not
        /// reference equality, because each boxing creates a new object.
        /// </summary>
        [DataMember]
        public Enum Value { get; set; }

        public CurveFilterSectionItemEnumKeyEntity(Enum value)
        {
            Value = value;
        }

        public static CurveFilterSectionItemEnumKeyEntity CreateCurveFilterSectionItemEnumKeyEntity(Enum value,
            bool isMissingInjection) => new CurveFilterSectionItemEnumKeyEntity(value) {IsMissingInjection = isMissingInjection};
    }
}
