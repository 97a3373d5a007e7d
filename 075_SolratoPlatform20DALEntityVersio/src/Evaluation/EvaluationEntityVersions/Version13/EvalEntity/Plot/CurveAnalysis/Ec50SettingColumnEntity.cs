/*
 * EC50 settings-table column, a CurveSourceEntity tagged by an Ec50SettingsColumnTypeDal value.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot.CurveAnalysis
{
	public class Ec50SettingColumnEntity : CurveSourceEntity
	{
		public Ec50SettingsColumnTypeDal Type { get; set; }
	}
}
