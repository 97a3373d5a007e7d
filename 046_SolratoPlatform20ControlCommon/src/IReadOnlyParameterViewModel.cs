/*
 * Exposes a parameter's read-only value and visibility, with change notification and an
 * UpdateValue refresh.
 */
using System.ComponentModel;

namespace Solrato.Platform20.Control.Common
{
    public interface IReadOnlyParameterViewModel : INotifyPropertyChanged
    {
        bool IsVisible { get; set; }
        string Value { get; }

        void UpdateValue();
    }
}
