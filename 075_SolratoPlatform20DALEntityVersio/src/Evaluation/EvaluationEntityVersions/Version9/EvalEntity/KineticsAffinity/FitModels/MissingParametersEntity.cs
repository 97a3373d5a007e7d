using System.Collections.Generic;
using System.Xml.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.KineticsAffinity.FitModels
{
    /// <summary>
    /// Compares the parameters of the template with the parameters of the model and creates two lists containing the name of the parameters found.
    /// </summary>
    public class MissingParametersEntity
    {
        /// <summary>
        /// Gets or sets value of list of parameters found in the model but missing in the template
        /// </summary>
        public List<string> ParametersInInitialValuesTable { get; set; }

        /// <summary>
        /// Gets or sets value of list of parameters found in the template but missing in the model
        /// </summary>
        public List<string> ParametersNotInInitialValuesTable { get; set; }
    }
}
