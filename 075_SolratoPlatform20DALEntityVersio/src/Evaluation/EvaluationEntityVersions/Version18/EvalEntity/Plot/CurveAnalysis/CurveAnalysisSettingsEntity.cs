namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.Plot.CurveAnalysis
{
    /// <summary>
    /// This Entity stores the settings for curve analysis.
    /// </summary>
    /// <remarks>
    /// Version changed.
    /// </remarks>
    public class CurveAnalysisSettingsEntity
    {
        /// <summary>
        /// Gets or sets the current curve analysis mode.
        /// </summary>
        public CurveAnalysisModeDal CurveAnalysisMode { get; set; }

        /// <summary>
        /// Gets or sets the parameters for the parallel line analysis.
        /// </summary>
        public PlaModelEntity PlaModel { get; set; }

        /// <summary>
        /// Gets or sets the parameters for the EC50 analysis.
        /// </summary>
        public Ec50ModelEntity Ec50Model { get; set; }

        /// <summary>
        /// Base constructor setting default or invalid values.
        /// </summary>
        public CurveAnalysisSettingsEntity()
        {
            // A new settings object starts with no analysis mode selected, while both models below
            // already exist. Code can read PlaModel or Ec50Model without a null check even when
            // the mode is None.
            CurveAnalysisMode = CurveAnalysisModeDal.None;
            // Created empty so that switching to parallel line analysis finds a model ready.
            PlaModel = new PlaModelEntity();
            // The Ec50ModelEntity constructor also fills in its own defaults and empty
            // collections.
            Ec50Model = new Ec50ModelEntity();
        }
    }
}
