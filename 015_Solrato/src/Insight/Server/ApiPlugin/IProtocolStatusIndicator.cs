namespace Solrato.Insight.Server.ApiPlugin
{
   using System;
   using System.Threading.Tasks;

   /// <summary>
   /// Provides clients with a mechanism for determining the overall status
   /// of the back-end server, and waiting for a change in that status.
   /// </summary>
   public interface IProtocolStatusIndicator : IDisposable
   {
      /// <summary>
      /// Gets the current indicator state.
      /// </summary>
      AvailableEndpoints CurrentState { get; }

      /// <summary>
      /// Waits for the indicator to change.
      /// </summary>
      /// <param name="initialState">The state upon entry to the method, which is assumed to be the result of CurrentState.</param>
      /// <param name="timeout">The timeout after which to return nonetheless.</param>
      /// <returns>The new state, which will be different from the initial state, unless the timeout expired first.</returns>
      Task<AvailableEndpoints> TryWaitForChange(AvailableEndpoints initialState, TimeSpan timeout);
   }
}
