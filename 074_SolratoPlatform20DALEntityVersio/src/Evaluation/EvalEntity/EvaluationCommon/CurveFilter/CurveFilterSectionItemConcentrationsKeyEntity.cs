/*
 * Keys a filter item by a set of concentrations and their unit. The key can only be built through
 * the static factory, which also sets the missing-injection flag.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter
{
	[System.Runtime.Serialization.DataContract]
	public class CurveFilterSectionItemConcentrationsKeyEntity : CurveFilterSectionItemKeyEntity
	{
		/// <summary>
		/// Private, so code outside this class can only create instances through the factory below.
		/// </summary>
		private CurveFilterSectionItemConcentrationsKeyEntity(CurveFilterSectionItemConcentrationsKeyValueEntity value)
		{
			Value = value;
		}

		/// <summary>
		/// Uses an object initializer to set IsMissingInjection, whose setter is internal to this
		/// assembly.
		/// </summary>
		public static CurveFilterSectionItemConcentrationsKeyEntity CreateCurveFilterSectionItemConcentrationsKeyEntity(CurveFilterSectionItemConcentrationsKeyValueEntity value, bool isMissingInjection)
		{
			return new CurveFilterSectionItemConcentrationsKeyEntity(value) { IsMissingInjection = isMissingInjection };
		}

		[System.Runtime.Serialization.DataMember]
		public CurveFilterSectionItemConcentrationsKeyValueEntity Value { get; set; }
	}
}
