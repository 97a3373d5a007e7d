/*
 * A filter item key that holds any enum value through the System.Enum base type.
 */
using System;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.CurveFilter
{
	/// <summary>
	/// Value is typed as Enum, so each concrete enum it may carry must be listed as a known type,
	/// and an enum of any other type would need its own entry to serialize.
	/// </summary>
	[DataContract]
	[KnownType(typeof(FlowCellTypeDal))]
	[KnownType(typeof(SensorgramTypeDal))]
	[KnownType(typeof(ControlTypeDal))]
	[KnownType(typeof(StepPurposeTypeDal))]
	public class CurveFilterSectionItemEnumKeyEntity : CurveFilterSectionItemKeyEntity
	{
		#region Value
		[DataMember]
		public Enum Value { get; set; }
		#endregion Value

		public CurveFilterSectionItemEnumKeyEntity(Enum value)
		{
			Value = value;
		}

		/// <summary>
		/// Works like the public constructor but also sets IsMissingInjection.
		/// </summary>
		public static CurveFilterSectionItemEnumKeyEntity CreateCurveFilterSectionItemEnumKeyEntity(Enum value, bool isMissingInjection)
		{
			return new CurveFilterSectionItemEnumKeyEntity(value)
			{
				IsMissingInjection = isMissingInjection
			};
		}
	}
}
