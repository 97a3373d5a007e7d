/*
 * A filter item key that holds a set of concentrations together with their unit.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.CurveFilter
{
	[DataContract]
	public class CurveFilterSectionItemConcentrationsKeyEntity : CurveFilterSectionItemKeyEntity
	{
		/// <summary>
		/// The constructor is private, so outside the class the factory is the only way to create
		/// one. The factory also sets IsMissingInjection, whose setter is internal to the assembly.
		/// </summary>
		private CurveFilterSectionItemConcentrationsKeyEntity(CurveFilterSectionItemConcentrationsKeyValueEntity value)
		{
			Value = value;
		}

		public static CurveFilterSectionItemConcentrationsKeyEntity CreateCurveFilterSectionItemConcentrationsKeyEntity(CurveFilterSectionItemConcentrationsKeyValueEntity value, bool isMissingInjection)
		{
			return new CurveFilterSectionItemConcentrationsKeyEntity(value)
			{
				IsMissingInjection = isMissingInjection
			};
		}

		#region Value
		[DataMember]
		public CurveFilterSectionItemConcentrationsKeyValueEntity Value { get; set; }
		#endregion Value
	}
}
