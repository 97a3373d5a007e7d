/*
 * Exception type for this library, built from a message, optionally with an inner exception.
 */
using System;

namespace DipCheck {
    public class DipCheckException : Exception {
        public DipCheckException(string message)
            : base(message) {

        } 

        public DipCheckException(string message, Exception innerException)
            : base(message, innerException) {

        }
    }
}
