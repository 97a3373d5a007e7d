/*
 * Event payload that carries a completion percentage, always clamped into the range 0 to 100.
 */
using System.Runtime.Serialization;

namespace Solrato.InstrumentCommunication.EventArgs
{
    [DataContract]
    public class ProgressReportEventArgs : System.EventArgs
    {
        [DataMember]
        public readonly int PercentCompleted;
        
        public ProgressReportEventArgs(int percentCompleted)
        {
            // Out-of-range values are clamped, not rejected. For example, -5 becomes 0 and 150
            // becomes 100.
            if (percentCompleted < 0)
            {
                percentCompleted = 0;
            }
            else if (percentCompleted > 100)
            {
                percentCompleted = 100;
            }
            
            this.PercentCompleted = percentCompleted;
        }
    }
}
