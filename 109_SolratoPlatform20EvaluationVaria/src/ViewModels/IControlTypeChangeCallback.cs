/*
 * Tells a listener that the control value for the run with the given Guid changed.
 */
namespace Solrato.Platform20.Evaluation.VariableEditor.ViewModels
{
    using System;

    public interface IControlTypeChangeCallback
    {
        void ControlChanged(Guid run, string value);
    }
}
