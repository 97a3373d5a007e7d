/*
 * Keys a filter item by a boxed enum value. A public constructor and a factory that also sets the
 * missing-injection flag both create it.
 */
using System;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter
{
    /// <summary>
    /// Because Value is typed as Enum, each enum type that may be stored in it must be listed here
    /// for DataContractSerializer to resolve it.
    /// </summary>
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

		/// <summary>
		/// Same as the constructor, except it also sets the internal IsMissingInjection flag.
		/// </summary>
		public static CurveFilterSectionItemEnumKeyEntity CreateCurveFilterSectionItemEnumKeyEntity(Enum value, bool isMissingInjection)
		{
			return new CurveFilterSectionItemEnumKeyEntity(value) { IsMissingInjection = isMissingInjection };
		}
	}
}
