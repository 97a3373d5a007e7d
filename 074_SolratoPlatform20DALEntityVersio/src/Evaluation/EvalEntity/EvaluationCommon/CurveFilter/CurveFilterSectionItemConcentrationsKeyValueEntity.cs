/*
 * Holds an array of nullable concentrations and their single shared unit. Nothing checks the array
 * for null or for its length.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter
{
	[DataContract]
	public class CurveFilterSectionItemConcentrationsKeyValueEntity
	{
		public CurveFilterSectionItemConcentrationsKeyValueEntity(float?[] concentrations, ConcentrationUnitTypeDal concentrationUnit)
		{
			Concentrations = concentrations;
			ConcentrationUnit = concentrationUnit;
		}

		/// <summary>
		/// Individual entries can be null, so one position can lack a concentration while the
		/// others are set.
		/// </summary>
		[DataMember]
		public float?[] Concentrations { get; set; }

		[DataMember]
		public ConcentrationUnitTypeDal ConcentrationUnit { get; set; }
	}
}
