/*
 * Receives the closing event args, whose Cancel flag an implementer can set.
 */
using System.ComponentModel;

namespace Solrato.Platform20.Control.Interfaces
{
    public interface IWizard
    {
        void OnClosing(CancelEventArgs args);
    }
}
