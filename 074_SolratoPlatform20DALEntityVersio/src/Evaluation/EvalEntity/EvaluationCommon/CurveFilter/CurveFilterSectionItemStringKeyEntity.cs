/*
 * Keys a filter item by a string. The value is stored as given, including null.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter
{
	[DataContract]
	public class CurveFilterSectionItemStringKeyEntity : CurveFilterSectionItemKeyEntity
	{
		public CurveFilterSectionItemStringKeyEntity(string value)
		{
			Value = value;
		}

		/// <summary>
		/// Same as the constructor, except it also sets the internal IsMissingInjection flag, which
		/// outside code cannot set.
		/// </summary>
		public static CurveFilterSectionItemStringKeyEntity CreateCurveFilterSectionItemStringKeyEntity(string value, bool isMissingInjection)
		{
			return new CurveFilterSectionItemStringKeyEntity(value) { IsMissingInjection = isMissingInjection };
		}

		[DataMember]
		public string Value { get; set; }
	}
}
