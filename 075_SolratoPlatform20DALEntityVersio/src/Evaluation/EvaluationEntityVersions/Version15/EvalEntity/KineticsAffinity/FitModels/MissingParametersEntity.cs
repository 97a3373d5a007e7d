using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.FitModels
{
    /// <summary>
    /// Serialization partner for the <see cref="MissingParameters"/> entity.
    /// Needs to be manually maintained whenever the ValueObject class <see cref="MissingParameters"/> changes.
    /// An instance of this class is persisted by the <see cref="FitResultsEntity"/>.
    /// </summary>	
    public class MissingParametersEntity
    {
        /// <summary>
        /// Gets or sets the list of parameters in the initial values table.
        /// </summary>
        public List<string> ParametersInInitialValuesTable { get; set; }

        /// <summary>
        /// Gets or sets the list of parameters which are not in the initial values table.
        /// </summary>
        public List<string> ParametersNotInInitialValuesTable { get; set; }
    }
}
