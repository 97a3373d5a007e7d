/*
 * Read-only view of a connection: its state, the instrument's identity, type and versions, and its
 * StateFlags. It adds boolean views such as simulator, safe boot and debugger, plus failure and
 * startup exit codes.
 */
using System;
using Solrato.InstrumentCommunication.Communication;

namespace Solrato.InstrumentCommunication
{
    public interface IConnectionData
    {
        ConnectionState State { get; }
        uint InstrumentId { get; }
        string InstrumentMACAddress { get; }
        string InstrumentType { get; }
        Version ProductVersion { get; }
        string FirmwareType { get; }
        StateFlags Flags { get; }
        bool IsSimulator { get; }
        bool IsStartupFailureDetected { get; }
        bool IsSafeBoot { get; }
        bool IsDebuggerAttached { get; }
        ExitCode FailureExitCode { get; }
        ExitCode[] StartupExitCodes { get; }
    }
}
