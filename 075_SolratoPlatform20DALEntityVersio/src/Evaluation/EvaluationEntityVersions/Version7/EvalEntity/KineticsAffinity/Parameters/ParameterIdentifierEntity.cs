using System.Diagnostics.CodeAnalysis;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.KineticsAffinity.Parameters
{
    /// <summary>
    /// Links a fitted parameter value to a template parameter by using
    /// a CombinedKey of FitTemplateIdentifier and the TemplateParameterName
    /// </summary>
    public class ParameterIdentifierEntity
    {
        /// <summary>
        /// Gets or sets the key.
        /// </summary>
        /// <value>
        /// The key is the CombinedKey of the Template to which this ParameterName belongs to
        /// </value>
        public string Key { get; set; }

        /// <summary>
        /// Gets or sets the name of the parameter.
        /// </summary>
        /// <value>
        /// The name of the parameter is the parameter Name (i.e. DRmax1)
        /// </value>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames")]
        public string ParameterName { get; set; }
    }
}
