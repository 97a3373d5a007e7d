/*
 * Standby duration in days, given at construction; no range check is made here.
 */
namespace Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue
{
    public class InstrumentActivityParametersStandby
    {
        public InstrumentActivityParametersStandby(int days)
        {
            Days = days;
        }

        public int Days { get; set; }
    }
}
