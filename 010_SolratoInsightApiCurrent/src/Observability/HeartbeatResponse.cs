/*
 * Heartbeat reply with the server health status and a version string.
 */
using System;

namespace Solrato.Insight.Api.Current.Observability
{
  public sealed class HeartbeatResponse
  {
    public ServerHealthStatus ServerStatus { get; set; }

    public string Version { get; set; }
  }
}
