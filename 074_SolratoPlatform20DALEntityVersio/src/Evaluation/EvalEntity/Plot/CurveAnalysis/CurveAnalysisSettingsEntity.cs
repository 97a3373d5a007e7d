/*
 * Keeps the curve analysis mode with one Pla model and one Ec50 model. The constructor sets the
 * mode to None and creates both models, so a freshly built instance never holds null models.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.CurveAnalysis
{
    public class CurveAnalysisSettingsEntity
    {
        public CurveAnalysisSettingsEntity()
        {
            CurveAnalysisMode = CurveAnalysisModeDal.None;
            PlaModel = new PlaModelEntity();
            Ec50Model = new Ec50ModelEntity();
        }

        public CurveAnalysisModeDal CurveAnalysisMode { get; set; }

        public PlaModelEntity PlaModel { get; set; }

        public Ec50ModelEntity Ec50Model { get; set; }
    }
}
