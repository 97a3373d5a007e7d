/*
 * Combined result for four log files, each with its own LogFileResponse, plus an overall success
 * flag.
 */
namespace Solrato.Insight.Api.Current.Observability
{
  public sealed class LogFilesResponse
  {
    public bool Success { get; set; }

    public LogFileResponse ServerLog { get; set; }

    public LogFileResponse HttpProtocolLog { get; set; }

    public LogFileResponse EvaluationSoftwareErrorLog { get; set; }

    public LogFileResponse EvaluationSoftwareCommonLog { get; set; }
  }
}
