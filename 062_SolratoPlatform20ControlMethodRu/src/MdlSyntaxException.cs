/*
 * Wraps a parsed MdlErrorMessage in an exception. A null error is rejected before the base
 * constructor runs, and the error's message becomes the exception message while the error object
 * stays readable.
 */
using System;

namespace Solrato.Platform20.Control.MethodRun
{
    public class MdlSyntaxException : Exception
    {
        private MdlErrorMessage _mdlErrorMessage;

        private static string ValidateInputAndGetMessage(MdlErrorMessage error)
        {
            if (error == null) throw new ArgumentNullException(nameof(error));
            return error.Message;
        }

        // Create the constructor.  
        public MdlSyntaxException(MdlErrorMessage error) : base(ValidateInputAndGetMessage(error))
        {
            _mdlErrorMessage = error;
        }

        public MdlErrorMessage MdlErrorMessage => _mdlErrorMessage;
    }
}
