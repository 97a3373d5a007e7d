/*
 * Chooses a curve analysis mode and holds both a PLA model and an EC50 model. The constructor
 * starts the mode at None and creates both models, so neither is null on a new instance.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.CurveAnalysis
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
