/*
 * Copies the line number, character index and message from MDL error messages into MdlSyntaxError
 * objects, either one at a time or for a whole sequence.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.MethodRun;

namespace Solrato.Platform20.Control.InstrumentManagement.Utilities
{
    public static class MdlErrorMessageConverter
    {
        public static MdlSyntaxError ToMdlSyntaxError(MdlErrorMessage errorMessage)
        {
            return new MdlSyntaxError(errorMessage.LineNumber, errorMessage.CharIndex, errorMessage.Message);
        }

        public static IEnumerable<MdlSyntaxError> ToMdlSyntaxErrors(IEnumerable<MdlErrorMessage> errorList)
        {
            // Lazy: the conversion runs when the result is enumerated and creates new objects on
            // each pass.
            return errorList.Select(e => new MdlSyntaxError(e.LineNumber, e.CharIndex, e.Message));
        }
    }
}
