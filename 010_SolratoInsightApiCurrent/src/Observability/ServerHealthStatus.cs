/*
 * Server state: Running (0) or ObservabilityOnlyMode (1).
 */
namespace Solrato.Insight.Api.Current.Observability
{
    public enum ServerHealthStatus
    {
        Running,
        ObservabilityOnlyMode
    }
}
