/*
 * Holds a curve filter key whose value is any enum, boxed as System.Enum. The KnownType attributes
 * list the enum types DataContractSerializer may meet in Value, since the declared type alone does
 * not name them.
 */
#region using

using System;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Enums;

#endregion

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveFilter
{
    [DataContract]
    [KnownType(typeof(StepPurposeTypeDal))]
    [KnownType(typeof(SensorgramTypeDal))]
    [KnownType(typeof(ControlTypeDal))]
    [KnownType(typeof(CurveTypeDal))]
    [KnownType(typeof(FlowChannelTypeDal))]
    public class CurveFilterSectionItemEnumKeyEntity : CurveFilterSectionItemKeyEntity
    {
        [DataMember]
        public Enum Value { get; set; }

        public CurveFilterSectionItemEnumKeyEntity(Enum value) => Value = value;

        /// <summary>
        /// Sets IsMissingInjection through its internal setter; the constructor alone leaves it
        /// false.
        /// </summary>
        public static CurveFilterSectionItemEnumKeyEntity CreateCurveFilterSectionItemEnumKeyEntity(Enum value, bool isMissingInjection) =>
            new CurveFilterSectionItemEnumKeyEntity(value) { IsMissingInjection = isMissingInjection };
    }
}
