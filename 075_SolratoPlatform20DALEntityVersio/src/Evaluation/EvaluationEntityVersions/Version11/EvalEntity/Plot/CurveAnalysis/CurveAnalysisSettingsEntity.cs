/*
 * Chooses the curve analysis mode and keeps a Pla model and an Ec50 model side by side; the
 * constructor starts with mode None and fresh models, so neither model is null.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Plot.CurveAnalysis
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
