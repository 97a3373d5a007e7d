using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Control.Interfaces
{
    /// <summary>
    /// Interface for run validation providers.
    /// </summary>
    public interface IRunValidator
    {
        /// <summary>
        /// The Validate method should return true if the run that the validator is assigned validates OK.
        /// </summary>
        /// <param name="run">Run to be validated.</param>
        /// <returns>True if run is ok false if not.</returns>
        bool Validate(Run run);
    }
}
