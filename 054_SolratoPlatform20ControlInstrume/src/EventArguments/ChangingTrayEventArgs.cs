using System;

namespace Solrato.Platform20.Control.InstrumentManagement.EventArguments
{
  public class ChangingTrayEventArgs : EventArgs
  {
    public int TrayPositionId { get; private set; }

    public ChangingTrayReason Reason { get; private set; }

    /// <summary>
    /// A tray event starts with either reason ChangeBegin or UnloadBegin; IsBusy holds for the same two
    /// reasons.
    /// </summary>
    public bool IsStarting { get { return Reason == ChangingTrayReason.ChangeBegin || Reason == ChangingTrayReason.UnloadBegin; } }
    /// <summary>
    /// Done means the change or the unload has finished.
    /// </summary>
    public bool IsDone { get { return Reason == ChangingTrayReason.ChangeEnd || Reason == ChangingTrayReason.UnloadEnd; } }
    public bool IsBusy { get { return Reason == ChangingTrayReason.ChangeBegin || Reason == ChangingTrayReason.UnloadBegin; } }

    public ChangingTrayEventArgs(ChangingTrayReason reason, int trayPositionId)
    {
      Reason = reason;
      TrayPositionId = trayPositionId;
    }
  }
}
