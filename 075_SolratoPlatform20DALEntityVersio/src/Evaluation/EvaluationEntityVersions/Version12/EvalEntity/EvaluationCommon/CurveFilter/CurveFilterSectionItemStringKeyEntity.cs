/*
 * A filter item key holding a string, which may be null.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.CurveFilter
{
	[DataContract]
	public class CurveFilterSectionItemStringKeyEntity : CurveFilterSectionItemKeyEntity
	{
		public CurveFilterSectionItemStringKeyEntity(string value)
		{
			Value = value;
		}

		/// <summary>
		/// Outside this assembly, the factory is the way to set IsMissingInjection, because the
		/// public constructor leaves it false.
		/// </summary>
		public static CurveFilterSectionItemStringKeyEntity CreateCurveFilterSectionItemStringKeyEntity(string value, bool isMissingInjection)
		{
			return new CurveFilterSectionItemStringKeyEntity(value)
			{
				IsMissingInjection = isMissingInjection
			};
		}

		#region Value
		[DataMember]
		public string Value { get; set; }
		#endregion Value
	}
}
