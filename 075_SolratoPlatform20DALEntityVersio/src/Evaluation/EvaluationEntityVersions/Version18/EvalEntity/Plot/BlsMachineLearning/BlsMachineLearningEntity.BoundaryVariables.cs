using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.Plot.BlsMachineLearning
{
    /// <summary>
    /// Holds one string value per variable name. Names are dictionary keys, so each name can appear
    /// only once.
    /// </summary>
    public partial class BlsMachineLearningEntity
    {
        /// <summary>
        /// Gets or sets the boundary values.
        /// The key is the name of the variable and the value is the value of variable.
        /// </summary>
        public Dictionary<string, string> BoundaryVariableDictionary { get; set; }
    }
}
