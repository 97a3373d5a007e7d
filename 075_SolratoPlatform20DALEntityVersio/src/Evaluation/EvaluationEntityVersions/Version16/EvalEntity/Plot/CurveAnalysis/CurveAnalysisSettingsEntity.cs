/*
 * Selects which curve analysis mode applies and keeps both model configurations. The constructor
 * sets the mode to None and creates empty PLA and EC50 models, so both are non-null when built in
 * code.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Plot.CurveAnalysis
{
    public class CurveAnalysisSettingsEntity
    {
        public CurveAnalysisModeDal CurveAnalysisMode { get; set; }
        public PlaModelEntity PlaModel { get; set; }
        public Ec50ModelEntity Ec50Model { get; set; }

        public CurveAnalysisSettingsEntity()
        {
            CurveAnalysisMode = CurveAnalysisModeDal.None;
            PlaModel = new PlaModelEntity();
            Ec50Model = new Ec50ModelEntity();
        }
    }
}
