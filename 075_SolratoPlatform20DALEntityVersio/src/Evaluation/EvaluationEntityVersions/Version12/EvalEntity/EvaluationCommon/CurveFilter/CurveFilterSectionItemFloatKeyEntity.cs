/*
 * A filter item key holding a nullable float, so a missing value can itself act as a key.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.CurveFilter
{
	[DataContract]
	public class CurveFilterSectionItemFloatKeyEntity : CurveFilterSectionItemKeyEntity
	{
		public CurveFilterSectionItemFloatKeyEntity(float? value)
		{
			Value = value;
		}

		/// <summary>
		/// Outside this assembly, the factory is the way to set IsMissingInjection, because the
		/// public constructor leaves it false.
		/// </summary>
		public static CurveFilterSectionItemFloatKeyEntity CreateCurveFilterSectionItemFloatKeyEntity(float? value, bool isMissingInjection)
		{
			return new CurveFilterSectionItemFloatKeyEntity(value)
			{
				IsMissingInjection = isMissingInjection
			};
		}

		#region Value
		[DataMember]
		public float? Value { get; set; }
		#endregion Value
	}
}
