/*
 * Keys a filter item by a nullable float, so a null value is a valid key.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter
{
	[DataContract]
	public class CurveFilterSectionItemFloatKeyEntity : CurveFilterSectionItemKeyEntity
	{
		public CurveFilterSectionItemFloatKeyEntity(float? value)
		{
			Value = value;
		}

		/// <summary>
		/// Same as the constructor, except it also sets the internal IsMissingInjection flag, which
		/// outside code cannot set.
		/// </summary>
		public static CurveFilterSectionItemFloatKeyEntity CreateCurveFilterSectionItemFloatKeyEntity(float? value, bool isMissingInjection)
		{
			return new CurveFilterSectionItemFloatKeyEntity(value) { IsMissingInjection = isMissingInjection };
		}

		[DataMember]
		public float? Value { get; set; }
	}
}
