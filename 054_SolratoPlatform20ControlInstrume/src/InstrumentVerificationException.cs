/*
 * Carries an InstrumentVerificationError with an optional message. Message is overridden to return
 * only the given text, so the error-only constructor yields an empty Message rather than the
 * default Exception text.
 */
using System;

namespace Solrato.Platform20.Control.InstrumentManagement
{
    public class InstrumentVerificationException : Exception
    {
        private readonly InstrumentVerificationError myVerificationError = default(InstrumentVerificationError);
        private readonly string myMessage = "";
        
        public InstrumentVerificationException(InstrumentVerificationError error)
        {
            myVerificationError = error;
        }

        public InstrumentVerificationException(InstrumentVerificationError error, string message)
        {
            myVerificationError = error;
            myMessage = message;
        }

        public InstrumentVerificationError VerificationError { get { return myVerificationError; } }

        public override string Message { get { return myMessage; } }
    }
}
