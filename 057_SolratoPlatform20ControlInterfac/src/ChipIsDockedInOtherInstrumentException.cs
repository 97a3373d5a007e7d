/*
 * Exception for a chip that is already docked elsewhere; its type is fixed to ChipAlreadyDocked,
 * and that enum name is also its message.
 */
namespace Solrato.Platform20.Control.Interfaces
{
    public class ChipIsDockedInOtherInstrumentException : InstrumentException
    {
        public ChipIsDockedInOtherInstrumentException()
            : base(InstrumentExceptionType.ChipAlreadyDocked)
        {
        }
    }
}
