using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Control.Interfaces
{
    /// <summary>
    /// Interface for starting a method when no instrument communication is available.
    /// </summary>
    public interface IStartMethodActivityProcessor
    {
        /// <summary>
        /// Called when a cycle in the offline method is finished.
        /// </summary>
        /// <param name="run">Actual run</param>
        /// <param name="cycle">Actual cycle</param>
        void CycleFinished(Run run, Cycle cycle);

        /// <summary>
        /// Return the result of running the offline method.
        /// </summary>
        /// <param name="run">Actual run.</param>
        /// <returns>Result of the actual run.</returns>
        StartMethodActivityProcessorState RunFinished(Run run);
    }
}
