namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.KineticsAffinity.FitModels
{
    /// <summary>
    /// A set of settings and results for one fitting model.
    /// </summary>
    public class FitEntity
    {
        /// <summary>
        /// Keeps a model's settings and its results together.
        /// </summary>
        public FitSettingsEntity Settings { get; set; }
        public FitResultsEntity Results { get; set; }
    }
}
