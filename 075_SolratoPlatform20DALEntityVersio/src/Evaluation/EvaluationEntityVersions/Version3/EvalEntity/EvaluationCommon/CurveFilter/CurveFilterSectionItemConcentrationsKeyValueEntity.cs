/*
 * Pairs an array of nullable concentrations with their unit for DataContract serialization. The
 * constructor keeps the array reference it is given, so later changes to the caller's array are
 * visible here. With no parameterless constructor, code that creates an instance must supply both
 * values.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.CurveFilter
{
	[DataContract]
	public class CurveFilterSectionItemConcentrationsKeyValueEntity
	{
		public CurveFilterSectionItemConcentrationsKeyValueEntity(float?[] concentrations, ConcentrationUnitTypeDal concentrationUnit)
		{
			Concentrations = concentrations;
			ConcentrationUnit = concentrationUnit;
		}

		[DataMember]
		public float?[] Concentrations { get; set; }

		[DataMember]
		public ConcentrationUnitTypeDal ConcentrationUnit {
			get;
			set;
		}
	}
}
