/*
 * Defines two exception types that carry only a message: one for a rack already in use and one for
 * a vial that is not found.
 */
using System;

namespace Solrato.Platform20.Common.Positioning.RackPositions.RackExceptions {
    public class RackAlreadyInUseException : Exception {
        public RackAlreadyInUseException(string message) : base(message) {}
    }

    public class VialNotFoundException : Exception {
        public VialNotFoundException(string message) : base(message) { }
    }
}
