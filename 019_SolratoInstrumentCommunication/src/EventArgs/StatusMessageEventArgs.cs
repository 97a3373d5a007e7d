/*
 * Event payload that carries one status message string, which is serialized through its data
 * contract.
 */
using System.Runtime.Serialization;

namespace Solrato.InstrumentCommunication.EventArgs
{
    [DataContract]
    public class StatusMessageEventArgs : System.EventArgs
    {
        [DataMember]
        public readonly string Message;

        public StatusMessageEventArgs(string message)
        {
            this.Message = message;
        }
    }
}
