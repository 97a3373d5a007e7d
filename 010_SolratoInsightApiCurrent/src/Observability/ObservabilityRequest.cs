/*
 * An empty request type that carries no data.
 */
namespace Solrato.Insight.Api.Current.Observability
{
  public class ObservabilityRequest
  {
  }
}
