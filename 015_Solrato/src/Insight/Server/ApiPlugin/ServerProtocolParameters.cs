namespace Solrato.Insight.Server.ApiPlugin
{
   using System;

   /// <summary>
   /// A collection of parameters from the server.
   /// </summary>
   public sealed class ServerProtocolParameters
   {
      /// <summary>
      /// Initializes an instance of <see cref="ServerProtocolParameters"/>.
      /// </summary>
      /// <param name="serverInterface">Wraps callback operations on the server.</param>
      /// <param name="protocolFolder">The protocol folder where the protocol can expect to be able to create files.</param>
      /// <param name="logger">Endpoint for the log system.</param>
      /// <param name="maximumAuthenticationTokenValidTime">The maximum time after which an authentication key should not be considered valid.</param>
      /// <param name="serverStatus">Which server services have been initialized.</param>
      public ServerProtocolParameters(IServerProtocolInterface serverInterface, string protocolFolder, ILogger logger, TimeSpan maximumAuthenticationTokenValidTime, AvailableEndpoints serverStatus)
      {
         this.ServerInterface = serverInterface;
         // Only protocolFolder and logger are null-checked and throw ArgumentNullException;
         // serverInterface may be stored as null, so callers of ServerInterface must allow for
         // that.
         this.ProtocolFolder = protocolFolder ?? throw new ArgumentNullException(nameof(protocolFolder));
         this.Logger = logger ?? throw new ArgumentNullException(nameof(logger));
         // Accepted as is, with no check; a zero or negative span is stored unchanged.
         this.MaximumAuthenticationTokenValidTime = maximumAuthenticationTokenValidTime;
         // Stored as given with no validation; being a flags value it may be None, Functional,
         // Observability or both combined (value 3).
         this.ServerStatus = serverStatus;
      }

      /// <summary>
      /// The ServerInterface provides callbacks to operations on the server itself.
      /// </summary>
      public IServerProtocolInterface ServerInterface { get; }

      /// <summary>
      /// Gets the folder which is intended for use by a module as a place to store persistent data.
      /// </summary>
      public string ProtocolFolder { get; }

      /// <summary>
      /// Gets the logging interface which should be used to capture diagnostic messages.
      /// </summary>
      public ILogger Logger { get; }

      /// <summary>
      /// The parameters' value can be used to determine the time after which an authentication token becomes unusable and needs to be refreshed.
      /// </summary>
      public TimeSpan MaximumAuthenticationTokenValidTime { get; }

      /// <summary>
      /// Gets the bit-mask representing which endpoints the server has been initialized to support.
      /// </summary>
      public AvailableEndpoints ServerStatus { get; }
   }
}
