namespace Solrato.Insight.Server.ApiPlugin
{
   using System;

   /// <summary>
   /// A bit-flags enum representing which functional endpoints the API server can provide.
   /// </summary>
   [Flags]
   public enum AvailableEndpoints
   {
      /// <summary>
      /// No endpoints available.
      /// </summary>
      None = 0,

      /// <summary>
      /// The server is providing functional endpoints on request.
      /// </summary>
      Functional = 0b1,

      /// <summary>
      /// The server is providing observability functionality on request.
      /// </summary>
      Observability = 0b10
   }
}
