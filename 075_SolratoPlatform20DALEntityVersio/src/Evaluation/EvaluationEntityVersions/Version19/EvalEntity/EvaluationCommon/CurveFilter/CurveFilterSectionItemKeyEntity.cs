/*
 * Defines the abstract key of a curve filter section item and typed subclasses, each holding one
 * value of a particular kind plus the shared IsMissingInjection flag. The KnownType list on the
 * base tells DataContractSerializer which derived types may appear where the base is declared,
 * such as CurveFilterSectionItemEntity.Key. Each subclass here has a one-argument constructor for
 * the value and a static factory that also sets IsMissingInjection. A separate concentrations
 * value type sits alongside without deriving from the key base.
 */
#region using

using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.DataEntities;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Enums;

#endregion

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveFilter
{
    [DataContract]
    [KnownType(typeof(CurveFilterSectionItemStringKeyEntity))]
    [KnownType(typeof(CurveFilterSectionItemFloatKeyEntity))]
    [KnownType(typeof(CurveFilterSectionItemIntegerKeyEntity))]
    [KnownType(typeof(CurveFilterSectionItemConcentrationsKeyEntity))]
    [KnownType(typeof(CurveFilterSectionItemEnumKeyEntity))]
    [KnownType(typeof(CurveFilterSectionItemFlowCellKeyEntity))]
    [KnownType(typeof(CurveFilterSectionItemBooleanKeyEntity))]
    public abstract class CurveFilterSectionItemKeyEntity
    {
        /// <summary>
        /// The setter is internal, so code outside this assembly sets the flag only through the
        /// public Create factories; it is virtual, so subclasses may override it.
        /// </summary>
        [DataMember]
        public virtual bool IsMissingInjection { get; internal set; }
    }

    [DataContract]
    public class CurveFilterSectionItemStringKeyEntity : CurveFilterSectionItemKeyEntity
    {
        public CurveFilterSectionItemStringKeyEntity(string value) => Value = value;

        public static CurveFilterSectionItemStringKeyEntity CreateCurveFilterSectionItemStringKeyEntity(string value, bool isMissingInjection) =>
            new CurveFilterSectionItemStringKeyEntity(value) { IsMissingInjection = isMissingInjection };

        /// <summary>
        /// Under DataContract only members marked DataMember are serialized, so Value and
        /// IsMissingInjection make up the whole stored key.
        /// </summary>
        [DataMember]
        public string Value { get; set; }
    }

    [DataContract]
    public class CurveFilterSectionItemFloatKeyEntity : CurveFilterSectionItemKeyEntity
    {
        public CurveFilterSectionItemFloatKeyEntity(float? value) => Value = value;

        public static CurveFilterSectionItemFloatKeyEntity CreateCurveFilterSectionItemFloatKeyEntity(float? value, bool isMissingInjection) =>
            new CurveFilterSectionItemFloatKeyEntity(value) { IsMissingInjection = isMissingInjection };

        /// <summary>
        /// Null float and int values are allowed, so a key may carry no number at all.
        /// </summary>
        [DataMember]
        public float? Value { get; set; }
    }

    [DataContract]
    public class CurveFilterSectionItemIntegerKeyEntity : CurveFilterSectionItemKeyEntity
    {
        public CurveFilterSectionItemIntegerKeyEntity(int? value) => Value = value;

        public static CurveFilterSectionItemIntegerKeyEntity CreateCurveFilterSectionItemIntegerKeyEntity(int? value, bool isMissingInjection) =>
            new CurveFilterSectionItemIntegerKeyEntity(value) { IsMissingInjection = isMissingInjection };

        [DataMember]
        public int? Value { get; set; }
    }

    /// <summary>
    /// Not derived from the key base; it holds an array of optional concentrations with a single
    /// unit for the whole array.
    /// </summary>
    [DataContract]
    public class CurveFilterSectionItemConcentrationsKeyValueEntity
    {
        /// <summary>
        /// Stores the array reference given rather than a copy, so later changes to the caller's
        /// array show up here; entries may be null.
        /// </summary>
        public CurveFilterSectionItemConcentrationsKeyValueEntity(float?[] concentrations, ConcentrationUnitTypeDal concentrationUnit)
        {
            Concentrations = concentrations;
            ConcentrationUnit = concentrationUnit;
        }

        [DataMember]
        public float?[] Concentrations { get; set; }

        [DataMember]
        public ConcentrationUnitTypeDal ConcentrationUnit { get; set; }
    }

    [DataContract]
    public class CurveFilterSectionItemFlowCellKeyEntity : CurveFilterSectionItemKeyEntity
    {
        [DataMember]
        public FlowCellEntity Value { get; set; }

        public CurveFilterSectionItemFlowCellKeyEntity(FlowCellEntity value) => Value = value;

        public static CurveFilterSectionItemFlowCellKeyEntity CreateCurveFilterSectionItemFlowCellKeyEntity(FlowCellEntity value, bool isMissingInjection) =>
            new CurveFilterSectionItemFlowCellKeyEntity(value) { IsMissingInjection = isMissingInjection };
    }
}
