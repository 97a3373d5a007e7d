/*
 * Event payload that carries a single piece of output text, which is serialized through its data
 * contract.
 */
using System.Runtime.Serialization;

namespace Solrato.InstrumentCommunication.EventArgs
{
    [DataContract]
    public class OutputEventArgs : System.EventArgs
    {
        [DataMember]
        public readonly string Text;
        
        public OutputEventArgs(string text)
        {
            this.Text = text;
        }
    }
}
