using System; 
using System.Xml.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.KineticsAffinity.FitModels
{
    /// <summary>
    /// One fit attempt, made of the settings that were used and the results they produced.
    /// </summary>
    public class FitEntity
    {
        /// <summary>
        /// Gets or sets the settings used for performing the fit operation.
        /// </summary>
        public FitSettingsEntity Settings { get; set; }

        /// <summary>
        /// Gets or sets the result of the fit operation.
        /// </summary>
        public FitResultsEntity Results { get; set; }
    }
}
