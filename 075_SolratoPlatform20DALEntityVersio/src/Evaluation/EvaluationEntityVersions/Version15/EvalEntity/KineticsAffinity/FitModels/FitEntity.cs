namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.FitModels
{
    /// <summary>
    /// Serialization partner for the <see cref="Fit"/> contract.
    /// Needs to be manually maintained whenever the ValueObject class <see cref="Fit"/> changes.
    /// An instance of this class is persisted by the SettingsControlProvider.
    /// </summary>	
    public class FitEntity
    {
        /// <summary>
        /// Gets or sets the fit settings, see <see cref="FitSettingsEntity"/>.
        /// </summary>
        public FitSettingsEntity Settings { get; set; }
        
        /// <summary>
        /// Gets or sets the fit results, see <see cref="FitResultsEntity"/>.
        /// </summary>
        public FitResultsEntity Results { get; set; }
    }
}
