/*
 * Keys a filter item by a nullable int, so a null value is a valid key.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter
{
	[DataContract]
	public class CurveFilterSectionItemIntegerKeyEntity : CurveFilterSectionItemKeyEntity
	{
		public CurveFilterSectionItemIntegerKeyEntity(int? value)
		{
			Value = value;
		}

		/// <summary>
		/// Same as the constructor, except it also sets the internal IsMissingInjection flag, which
		/// outside code cannot set.
		/// </summary>
		public static CurveFilterSectionItemIntegerKeyEntity CreateCurveFilterSectionItemIntegerKeyEntity(int? value, bool isMissingInjection)
		{
			return new CurveFilterSectionItemIntegerKeyEntity(value) { IsMissingInjection = isMissingInjection };
		}

		[DataMember]
		public int? Value { get; set; }
	}
}
