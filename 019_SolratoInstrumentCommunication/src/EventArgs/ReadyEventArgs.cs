/*
 * Event payload that carries the ExitCode of a finished operation and exposes whether it reports a
 * lost connection.
 */
using System.Runtime.Serialization;

namespace Solrato.InstrumentCommunication.EventArgs
{
    public class ReadyEventArgs : System.EventArgs
    {
        [DataMember]
        public ExitCode ExitCode { get; }
        
        public bool IsConnectionLost => this.ExitCode.IsConnectionLost;

        public ReadyEventArgs(ExitCode exitCode)
        {
            this.ExitCode = exitCode;
        }

        /// <summary>
        /// Without an argument, the exit code is the fixed ExitCode(65000, 1u).
        /// </summary>
        public ReadyEventArgs()
        {
            this.ExitCode = new ExitCode(65000, 1u);
        }
    }
}
