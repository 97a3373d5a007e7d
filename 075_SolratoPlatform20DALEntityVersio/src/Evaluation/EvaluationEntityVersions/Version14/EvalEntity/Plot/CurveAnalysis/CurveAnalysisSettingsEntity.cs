/*
 * Curve analysis settings for a plot. A new instance starts with mode None but already holds empty
 * PLA and EC50 models. Code reading either model of a freshly built instance therefore never meets
 * null, whatever mode is chosen.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot.CurveAnalysis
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
