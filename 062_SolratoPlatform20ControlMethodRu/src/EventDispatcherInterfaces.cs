/*
 * Dispatch contracts: one invokes or begin-invokes an event delegate with a sender and
 * System.EventArgs and exposes UnhandledException, and the other forwards an exception.
 */
using System;

namespace Solrato.Platform20.Control.MethodRun
{
  internal interface IEventDispatcher
  {
    event System.UnhandledExceptionEventHandler UnhandledException;

    void Invoke(MulticastDelegate theEvent, object sender, System.EventArgs e);
    void BeginInvoke(MulticastDelegate theEvent, object sender, System.EventArgs e);
  }

  internal interface IUnhandledExceptionDispatcher
  {
    void FireUnhandledException(Exception theException);
  }
}
