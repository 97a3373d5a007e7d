/*
 * A filter item key holding a nullable int, so a missing value can itself act as a key.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.CurveFilter
{
	[DataContract]
	public class CurveFilterSectionItemIntegerKeyEntity : CurveFilterSectionItemKeyEntity
	{
		public CurveFilterSectionItemIntegerKeyEntity(int? value)
		{
			Value = value;
		}

		/// <summary>
		/// Outside this assembly, the factory is the way to set IsMissingInjection, because the
		/// public constructor leaves it false.
		/// </summary>
		public static CurveFilterSectionItemIntegerKeyEntity CreateCurveFilterSectionItemIntegerKeyEntity(int? value, bool isMissingInjection)
		{
			return new CurveFilterSectionItemIntegerKeyEntity(value)
			{
				IsMissingInjection = isMissingInjection
			};
		}

		#region Value
		[DataMember]
		public int? Value { get; set; }
		#endregion Value
	}
}
