/*
 * Base for method callback commands: CreateInstance gives a new object for each run of the
 * callback, and Start receives the callback, run service, run data and event raiser.
 * WaitUntilFinished returns true at once and activity updates are ignored unless overridden.
 */
using System;
using Solrato.Platform20.Control.Interfaces.EventArgsInstrumentActivity;
using Solrato.Platform20.Control.MethodRun;
using Solrato.Platform20.DAL.Data.Service;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Control.InstrumentManagement.MethodCallbackCommands
{
    internal abstract class MethodCallbackBase
    {
        public abstract MethodCallbackBase CreateInstance();
        public abstract void Start(IInstrumentCallback callback, IRunService runService, Run runData, IMethodCallbackEventRaiser eventRaiser);

        public virtual bool WaitUntilFinished(TimeSpan timeout)
        {
            return true;
        }

        public virtual void OnInstrumentActivityUpdate(InstrumentActivityUpdateReason reason)
        {
        }
    }
}
