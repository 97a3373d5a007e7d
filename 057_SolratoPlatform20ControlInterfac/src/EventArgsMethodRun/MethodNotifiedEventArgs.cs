/*
 * Event args pairing a run with a text message raised during method execution; both are set only
 * in the constructor.
 */
namespace Solrato.Platform20.Control.Interfaces.EventArgsMethodRun
{
    using System;
    using DAL.Entity.Models;

    public class MethodNotifiedEventArgs : EventArgs
    {
        public MethodNotifiedEventArgs(Run run, string message)
        {
            Message = message;
            Run = run;
        }

        public Run Run { get; private set; }
        public string Message { get; private set; }
    }
}
