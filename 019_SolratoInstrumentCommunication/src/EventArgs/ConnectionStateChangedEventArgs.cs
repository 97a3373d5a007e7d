/*
 * Carries a link's new connection state together with a snapshot of its connection data. The
 * snapshot is the result of data.Clone(), so the properties read that object rather than the
 * caller's instance. Flag properties are true only when all bits of their StateFlags value are
 * set. Ready holds only for Online.
 */
using System;
using System.Runtime.Serialization;
using Solrato.InstrumentCommunication.Communication;

namespace Solrato.InstrumentCommunication.EventArgs
{
    [DataContract]
    public class ConnectionStateChangedEventArgs : System.EventArgs
    {
        [DataMember]
        public readonly ConnectionData ConnectionData;
        
        [DataMember]
        public readonly ConnectionState State;
        
        [DataMember]
        public readonly int LinkId;

        public uint InstrumentId => this.ConnectionData.InstrumentId;

        public string InstrumentType => this.ConnectionData.InstrumentType;

        public string MACAddress => this.ConnectionData.InstrumentMACAddress;
        
        public StateFlags Flags => this.ConnectionData.Flags;

        public bool Ready => this.State == ConnectionState.Online;

        public bool IsSimulator => (this.Flags & StateFlags.SF_SIMULATOR) == StateFlags.SF_SIMULATOR;

        public bool IsStartupFailureDetected => (this.Flags & StateFlags.SF_STARTFAILURE) == StateFlags.SF_STARTFAILURE;

        public bool IsSafeBoot => (this.Flags & StateFlags.SF_SAFEBOOT) == StateFlags.SF_SAFEBOOT;

        public bool IsDebuggerAttached => (this.Flags & StateFlags.SF_DEBUGGER) == StateFlags.SF_DEBUGGER;

        public ExitCode FailureExitCode => this.ConnectionData.FailureExitCode;
        
        public ConnectionStateChangedEventArgs(int linkId, ConnectionState newState, ConnectionData data)
        {
            this.State = newState;
            this.LinkId = linkId;
            // A null data throws a NullReferenceException here.
            this.ConnectionData = data.Clone();
        }
    }
}
