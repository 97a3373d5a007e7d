using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.FitModels
{
    /// <summary>
    /// Missing Parameters Entity. Handles all missing parameter information
    /// </summary>
    public class MissingParametersEntity
    {
        /// <summary>
        /// Gets or sets parametersInInitialValuesTable.
        /// </summary>
        public List<string> ParametersInInitialValuesTable { get; set; }

        /// <summary>
        /// Gets or sets parametersNotInInitialValuesTable.
        /// </summary>
        public List<string> ParametersNotInInitialValuesTable { get; set; }
    }
}
