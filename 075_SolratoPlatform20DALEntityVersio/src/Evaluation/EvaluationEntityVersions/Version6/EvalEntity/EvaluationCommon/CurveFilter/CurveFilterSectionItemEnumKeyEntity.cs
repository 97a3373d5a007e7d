using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.Enums;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.CurveFilter
{
    // This is a general enum key entity that should not has any logic to handle a specific key enum  
    // Generic bindings for FlowCellTypeDal, StepPurposeTypeDal, ControlTypeDal and SensorgramTypeDal are not available
    // Define specific class for each
    [DataContract]
    // When a new item is added to export list a list item type should be added to the following attribute
    // the version checker tool has to be incremented with one because it is not possible to know which known types are in use
    [KnownType(typeof(StepPurposeTypeDal))]
    [KnownType(typeof(SensorgramTypeDal))]
    [KnownType(typeof(ControlTypeDal))]
    [KnownType(typeof(FlowCellTypeDal))]
    public class CurveFilterSectionItemEnumKeyEntity : CurveFilterSectionItemKeyEntity
    {
        /// <summary>
        /// Declared as System.Enum, so every stored enum type must appear in the KnownType list
        /// above.
        /// </summary>
        [DataMember]
        public System.Enum Value { get; set; }

        public CurveFilterSectionItemEnumKeyEntity(System.Enum value)
        {
            Value = value;
        }

        /// <summary>
        /// Object initializer is allowed here because the setter is internal and this class is in
        /// the same assembly.
        /// </summary>
        public static CurveFilterSectionItemEnumKeyEntity CreateCurveFilterSectionItemEnumKeyEntity(System.Enum value, bool isMissingInjection)
        {
            return new CurveFilterSectionItemEnumKeyEntity(value) { IsMissingInjection = isMissingInjection };
        }
    }
}
