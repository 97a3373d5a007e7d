using System;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Control.Interfaces.CycleSelector
{
    /// <summary>
    /// Describes possible cycle change types.
    /// </summary>
    public enum CycleChangedType
    {
        /// <summary>
        /// The selected cycle has changed fom running to non-running.
        /// </summary>
        FromRunningCycle,

        /// <summary>
        /// The selected cycle has changed from non-running to running.
        /// </summary>
        ToRunningCycle,

        /// <summary>
        /// The selected cycle has changed, but both cycles were non-running.
        /// </summary>
        BetweenNonRunningCycles,

        /// <summary>
        /// A new cycle, after the last one, has been started.
        /// </summary>
        NewCycleStarted
    }

    /// <summary>
    /// ICycleSelector.
    /// </summary>
    public interface ICycleSelector
    {
        /// <summary>
        /// Should be called by client to let the server know selected cycle.
        /// </summary>
        /// <param name="cycleId">The Id of selected cycle.</param>
        void SelectCycle(int cycleId);

        /// <summary>
        /// Returns the Id of the selected cycle.
        /// </summary>
        /// <returns>The Id of the cycle that has been selected by the user.</returns>
        int GetSelectedCycle();

        /// <summary>
        /// This is the event that is subscribed to by the List View.
        /// </summary>
        event EventHandler<CycleChangedEventArgs> CycleChanged;
    }
}
