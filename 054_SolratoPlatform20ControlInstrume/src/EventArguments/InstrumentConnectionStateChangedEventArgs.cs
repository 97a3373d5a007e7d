/*
 * Describes one instrument's change in connection state: its alias ID, type, simulator flag,
 * configured address, the new state, the exit code of a failure and the exit codes collected at
 * startup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.InstrumentCommunication;

namespace Solrato.Platform20.Control.InstrumentManagement.EventArguments
{
  public class InstrumentConnectionStateChangedEventArgs : EventArgs
  {
    // this is the alias to uniquely identify the instrument
    public uint InstrumentId { get; private set; }
    public string InstrumentType { get; private set; }
    public bool IsSimulator { get; private set; }
    public InstrumentAddress InstrumentAddress { get; private set; } // this is the IP/host, port and type from chassis config file

    public ConnectionState State { get; private set; }
    public ExitCode FailureExitCode { get; private set; }

    private readonly List<ExitCode> _startupExitCodes;
    public IReadOnlyList<ExitCode> StartupExitCodes { get { return _startupExitCodes; } }

    public InstrumentConnectionStateChangedEventArgs(ConnectionState state, uint instrumentId, string instrumentType, bool isSimulator,
      InstrumentAddress instrumentAddress, ExitCode failureExitCode, IEnumerable<ExitCode> startupExitCodes)
    {
      State = state;
      InstrumentId = instrumentId;
      InstrumentType = instrumentType;
      IsSimulator = isSimulator;
      InstrumentAddress = instrumentAddress;
      FailureExitCode = failureExitCode;
      // ToList copies the sequence now, so later changes to the source do not show here; a null
      // sequence throws ArgumentNullException. The copy is exposed only as IReadOnlyList.
      _startupExitCodes = startupExitCodes.ToList();
    }
  }
}
