/*
 * Wraps a communication-library ExitCode behind IInstrumentExitCode, passing through its flags and
 * formatting its numeric IDs as invariant-culture strings.
 */
using System.Globalization;
using Solrato.InstrumentCommunication;
using Solrato.Platform20.Control.Interfaces;

namespace Solrato.Platform20.Control.InstrumentManagement.ErrorHandling
{
  public class InstrumentExitCode : IInstrumentExitCode
  {
    private ExitCode ExitCode { get; set; }

    public InstrumentExitCode(ExitCode exitCode)
    {
      ExitCode = exitCode;
    }

    public bool IsAborted => ExitCode.IsAborted;
    public bool IsError => ExitCode.IsError;
    public bool IsConnectionLost => ExitCode.IsConnectionLost;
    /// <summary>
    /// Pads to at least three digits: error code 7 gives "007", and 1234 gives "1234".
    /// </summary>
    public string ErrorId => string.Format(CultureInfo.InvariantCulture, "{0:000}", ExitCode.ErrorCode);
    public string CommandId => ExitCode.CommandId.ToString(CultureInfo.InvariantCulture);
    public string LibraryId => ExitCode.LibraryId.ToString(CultureInfo.InvariantCulture);

    /// <summary>
    /// InstrumentExitCodeDecoder parses this text back into an ExitCode, so it must stay parseable
    /// by ExitCode.TryParse.
    /// </summary>
    public override string ToString()
    {
      return ExitCode.ToString();
    }
  }
}
