/*
 * Result of reading one log file; content and error message start as empty strings rather than
 * null, and Success starts false.
 */
namespace Solrato.Insight.Api.Current.Observability
{
  public sealed class LogFileResponse
  {
    public LogFileResponse()
    {
      LogFileContent = string.Empty;
      ErrorMessage = string.Empty;
    }

    public bool Success { get; set; }

    public string LogFileContent { get; set; }

    public string ErrorMessage { get; set; }
  }
}
