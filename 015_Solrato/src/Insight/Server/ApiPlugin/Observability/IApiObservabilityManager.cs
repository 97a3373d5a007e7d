namespace Solrato.Insight.Server.ApiPlugin.Observability
{
   using Automation.Api;
   using Solrato.Insight.Api.Current.Observability;


   /// <summary>
   /// Manages observability functionality exposed to external callers.
   /// </summary>
   public interface IApiObservabilityManager
   {
      /// <summary>
      /// Retrieves access to the log files.
      /// </summary>
      IFunctionInvocator<ObservabilityRequest, LogFilesResponse> GetLogFilesContent { get; }

      /// <summary>
      /// Retrieves the last heart-beat info.
      /// </summary>
      IFunctionInvocator<ObservabilityRequest, HeartbeatResponse> GetHeartbeat { get; }
   }
}
