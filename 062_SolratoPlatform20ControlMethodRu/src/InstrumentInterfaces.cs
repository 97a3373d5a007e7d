using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Solrato.Platform20.Control.MethodRun
{
  public interface ILoadTray
  {
    int ShelfPosistion { get; }
    string Rack1Name { get; }
    string Rack2Name { get; }
  }

#if REPEATED_DEFINITION // repeat of a type built once elsewhere in this part
  public interface IInstrumentStatus
  {
    float TempOptics { get; }
    float TempOpticsTarget { get; }
    bool IsTempOpticsStable { get; }
    float Flow { get; }
    string FlowPath { get; }
  }
#endif

  /// <summary>
  /// Exit can be requested with a HowToExit scope, plainly, or with an error code. MDL commands can
  /// be started synchronously, asynchronously, or appended to the main block on exit.
  /// </summary>
  public interface IInstrumentCallback
  {
    #region Events
    event EventHandler<EventArgs.CallbackUnexpectedExitEventArgs> UnexpectedExit;
    event EventHandler<Solrato.InstrumentCommunication.EventArgs.ReadyEventArgs> MdlCommandsReady;
    #endregion
    bool AllowCrossThreadEvents { get; set; }
    string Name { get; }
    IReadOnlyList<string> Arguments { get; }
    string CommandLine { get; }
    bool IsExitCycleAllowed { get; }
    bool IsCycleDataValid { get; }
    bool IsAlive { get; }
    bool IsTerminating { get; }

    /// <summary>
    /// The scope is the current command, the cycle or the whole method.
    /// </summary>
    void ExitCommand(HowToExit how);
    void ExitCommand();
    /// <summary>
    /// The error is given as a signed prefix and an unsigned code.
    /// </summary>
    void ExitCommand(int errorCodePrefix, uint errorCode);
    void StartMdlCommands(string mdlCommands);

    Task StartMdlCommandsAsync(string mdlCommands);
    RuntimeAndBuffer.Estimates EstimateRuntimeAndBufferConsumption(string mdlCommands);
    void ExitAndAppendMainMdlCommands(string mdlCommands);
  }
}
