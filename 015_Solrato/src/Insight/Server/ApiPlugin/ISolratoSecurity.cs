namespace Solrato.Insight.Server.ApiPlugin
{
   using System.Collections.Generic;

   /// <summary>
   /// Implements the security concerns of the application.
   /// </summary>
   public interface ISolratoSecurity
   {
      /// <summary>
      /// Tests the connection on the server side.
      /// </summary>
      /// <param name="logger">The logger endpoint to which to direct problem reports.</param>
      /// <returns>True if successful, or False if unable to connect.</returns>
      bool TestConnection(ILogger logger);

      /// <summary>
      /// Determines which roles have been defined for a user.
      /// </summary>
      /// <param name="username">The given username.</param>
      /// <param name="password">The given password.</param>
      /// <returns>A collection of roles, if <paramref name="username"/> and <paramref name="password"/> together are
      /// a valid combination, otherwise an empty collection.</returns>
      IEnumerable<string> GetRoles(string username, string password);
   }
}
