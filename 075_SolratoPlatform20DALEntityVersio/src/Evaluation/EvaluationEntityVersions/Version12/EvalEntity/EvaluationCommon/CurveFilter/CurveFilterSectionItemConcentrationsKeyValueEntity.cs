/*
 * Serializable value behind a concentrations filter key: an array of optional concentrations, any
 * of which may be null, and the unit they are expressed in.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.CurveFilter
{
	[DataContract]
	public class CurveFilterSectionItemConcentrationsKeyValueEntity
	{
		/// <summary>
		/// The array reference is stored as given, so later changes to the caller's array show
		/// through Concentrations.
		/// </summary>
		public CurveFilterSectionItemConcentrationsKeyValueEntity(float?[] concentrations, ConcentrationUnitTypeDal concentrationUnit)
		{
			Concentrations = concentrations;
			ConcentrationUnit = concentrationUnit;
		}

		#region Concentrations
		[DataMember]
		public float?[] Concentrations { get; set; }
		#endregion Concentrations

		#region ConcentrationUnit
		[DataMember]
		public ConcentrationUnitTypeDal ConcentrationUnit { get; set; }
		#endregion ConcentrationUnit
	}
}
