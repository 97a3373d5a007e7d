/*
 * Chooses a curve-analysis mode and keeps a PLA model and an EC50 model side by side.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot.CurveAnalysis
{

	public class CurveAnalysisSettingsEntity
	{
		public CurveAnalysisModeDal CurveAnalysisMode { get; set; }
		public PlaModelEntity PlaModel { get; set; }
		public Ec50ModelEntity Ec50Model { get; set; }

		/// <summary>
		/// Both models are created eagerly with mode None, so neither is null whichever mode is
		/// later picked.
		/// </summary>
		public CurveAnalysisSettingsEntity()
		{
			CurveAnalysisMode = CurveAnalysisModeDal.None;
			PlaModel = new PlaModelEntity();
			Ec50Model = new Ec50ModelEntity();
		}
	}
}
