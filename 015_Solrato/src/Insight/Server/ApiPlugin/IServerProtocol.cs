namespace Solrato.Insight.Server.ApiPlugin
{
   using Solrato.Insight.Server.ApiPlugin.Observability;
   using System;

   /// <summary>
   /// Defines a server protocol as a named and changeable implementation
   /// of various server capabilities.
   /// </summary>
   /// <typeparam name="TServerInterface">The type of interface to the server, defined in each core server project.</typeparam>
   public interface IServerProtocol<TServerInterface> : IDisposable
   {
      /// <summary>
      /// Gets the unique identifier name for this protocol handler.
      /// </summary>
      string Name { get; }

      /// <summary>
      /// Provides an implementation of the protocol interface itself.
      /// </summary>
      /// <param name="serverInterface">A class providing callbacks to interface with the server.</param>
      /// <param name="apiLogManager">A class providing callbacks to manage the HTTP endpoint.</param>
      /// <param name="parameters">Miscellaneous parameters guaranteed by the version of the API used.</param>
      void Initialize(TServerInterface serverInterface, IApiObservabilityManager apiLogManager, ServerProtocolParameters parameters);

      /// <summary>
      /// Returns an object used to assess the health of the server.
      /// </summary>
      IProtocolStatusIndicator GetStatusIndicator();
   }
}
