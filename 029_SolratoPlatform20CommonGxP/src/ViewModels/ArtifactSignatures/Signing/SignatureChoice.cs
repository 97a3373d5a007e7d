/*
 * Represents one selectable signature option: its name, the command that selects it, and a
 * delegate that decides whether it is selected. IsSelected is recomputed on every read, so
 * UpdateSelection only has to raise the change for bindings to read it again.
 */
using System;
using System.Windows.Input;
using Solrato.Platform20.Common.PropertyChangedSupport;

namespace Solrato.Platform20.Common.GxP.ViewModels.ArtifactSignatures.Signing
{
    public class SignatureChoice : PropertyChangedNotifier
    {
        private readonly Func<string, bool> _isSelectedFunc;
        public ICommand SelectCommand { get; }
        public string SignatureName { get; }

        public bool IsSelected => _isSelectedFunc(SignatureName);

        public SignatureChoice(string signatureName, ICommand selectCommand, Func<string, bool> isSelectedFunc)
        {
            _isSelectedFunc = isSelectedFunc;
            SignatureName = signatureName;
            SelectCommand = selectCommand;
        }

        public void UpdateSelection()
        {
            RaisePropertyChanged(()=>IsSelected);
        }
    }
}
