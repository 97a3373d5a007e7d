/*
 * Chooses a curve-analysis mode and keeps a Pla model and an Ec50 model side by side.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Plot.CurveAnalysis
{
    public class CurveAnalysisSettingsEntity
    {
        public CurveAnalysisModeDal CurveAnalysisMode { get; set; }
        public PlaModelEntity PlaModel { get; set; }
        public Ec50ModelEntity Ec50Model { get; set; }

        /// <summary>
        /// Starts in mode None with both models built, so neither is null on a new instance.
        /// </summary>
        public CurveAnalysisSettingsEntity()
        {
            CurveAnalysisMode = CurveAnalysisModeDal.None;
            PlaModel = new PlaModelEntity();
            Ec50Model = new Ec50ModelEntity();
        }
    }
}
