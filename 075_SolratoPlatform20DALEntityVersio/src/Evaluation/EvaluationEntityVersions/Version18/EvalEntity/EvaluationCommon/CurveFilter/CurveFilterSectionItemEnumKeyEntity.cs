/*
 * Defines a filter item key that holds an enum value, with a constructor and a factory that also
 * sets the missing-injection flag.
 */
using System;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.CurveFilter
{
    /// <summary>
    /// Value is typed only as Enum, so DataContract serialization accepts only the enum types
    /// listed here: step purpose, sensorgram, control and flow cell.
    /// </summary>
    [DataContract, KnownType(typeof(StepPurposeTypeDal)), KnownType(typeof(SensorgramTypeDal)), KnownType(typeof(ControlTypeDal)), KnownType(typeof(FlowCellTypeDal))]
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
            return new CurveFilterSectionItemEnumKeyEntity(value){IsMissingInjection=isMissingInjection};
        }
    }
}
