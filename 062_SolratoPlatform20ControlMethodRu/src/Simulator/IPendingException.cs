/*
 * Declares retrieval of a pending exception, taking a bool parameter named clear.
 */
namespace Solrato.Platform20.Control.MethodRun.Simulator {
    using System;

    internal interface IPendingException {
        Exception GetPendingException(bool clear);
    }
}
