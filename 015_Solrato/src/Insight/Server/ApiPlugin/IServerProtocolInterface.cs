namespace Solrato.Insight.Server.ApiPlugin
{
   /// <summary>
   /// Defines a logging interface for server protocols to use.
   /// </summary>
   public interface IServerProtocolInterface
   {
      /// <summary>
      /// Reports a fatal error to the server, which should behave according to its diagnostic role,
      /// which may include generating a report, shutting down, putting up a splash screen, etc.
      /// </summary>
      /// <param name="message">The message explaining what the problem is.</param>
      void ReportFatalError(string message);
   }
}
