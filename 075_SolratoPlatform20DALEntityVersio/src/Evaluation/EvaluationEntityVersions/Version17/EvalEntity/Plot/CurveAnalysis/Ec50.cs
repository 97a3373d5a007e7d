/*
 * EC50 curve-analysis entities. Ec50ModelEntity extends the base model with named result groups
 * and two column sets, and each Ec50GroupEntity holds a name and its result models.
 * Ec50CurveEntity is an empty curve subtype, and Ec50ResultColumnEntity tags a curve source column
 * with an EC50 result type.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.Table;
using System.Collections.Generic;


namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Plot.CurveAnalysis
{
	public class Ec50ModelEntity : CurveAnalysisModelEntity
	{
		public List<Ec50GroupEntity> Groups { get; set; }
		public ColumnsEntity ResultColumns { get; set; }
		public ColumnsEntity SettingColumns { get; set; }

		/// <summary>
		/// Sets relative potency to FactorPercent and normalization to None, and creates an empty
		/// group list and empty result and setting column sets, so a new model has no null members.
		/// </summary>
		public Ec50ModelEntity()
		{
			RelativePotencyType = RelativePotencyTypeDal.FactorPercent;
			Normalize = NormalizationTypeDal.None;
			Groups = new List<Ec50GroupEntity>();
			ResultColumns = new ColumnsEntity();
			SettingColumns = new ColumnsEntity();
        }
    }

	public class Ec50CurveEntity : CurveAnalysisCurveEntity
	{
	}

	public class Ec50GroupEntity
	{
		public string Name { get; set; }
		public List<Ec50ResultModelEntity> Results { get; set; }

		public Ec50GroupEntity()
		{
			// An empty name and an empty results list, so a new group never holds null.
			Name = "";
			Results = new List<Ec50ResultModelEntity>();
		}
	}

	public class Ec50ResultColumnEntity : CurveSourceEntity
	{
		public Ec50ResultsColumnTypeDal Type { get; set; }
	}
}
