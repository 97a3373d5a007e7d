using Solrato.Platform20.Common.MethodBuilderModel.Models.Immobilization;

namespace Solrato.Platform20.Control.Immobilization.Models
{
    /// <summary>
    /// Factory to build the immobilization specified cycle.
    /// </summary>
    public interface IAssayStepFactory
    {
        /// <summary>
        /// Creates an empty immobilization assay step.
        /// </summary>
        /// <param name="methodName">The method's name.</param>
        /// <param name="assayStepName">The specified assay step name.</param>
        /// <param name="type">The type.</param>
        /// <returns>An assay step containing a new cycle.</returns>
        AssayStepImmobilization CreateAssayStepWithCycle(string methodName, string assayStepName, ImmobilizationStepType type);
    }
}
