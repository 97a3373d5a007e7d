/*
 * Service mode switch: enabling takes a SecureString password and returns a bool, and
 * ServiceModeChanged signals changes.
 */
using System;
using System.Security;
using System.Windows;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces
{
    public interface IServiceModeManager
    {
        event EventHandler<EventArgs> ServiceModeChanged;
        bool TurnOnServiceMode(SecureString password);
        void TurnOffServiceMode();
        bool IsServiceMode { get; }
    }
}
