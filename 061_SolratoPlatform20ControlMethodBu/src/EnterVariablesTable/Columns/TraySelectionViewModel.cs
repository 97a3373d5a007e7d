using System.Windows.Input;
using Solrato.Platform20.Common.PropertyChangedSupport;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.EnterVariablesTable.Columns
{
    /// <summary>
    /// One selectable solution entry; the command supplied by the caller does the selection.
    /// </summary>
    public class TraySelectionViewModel: PropertyChangedNotifier
    {
        /// <summary>
        /// Solution name
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Command to select this solution
        /// </summary>
        public ICommand Command { get; }

        /// <summary>
        /// Create new instance
        /// </summary>
        public TraySelectionViewModel(string name, ICommand command)
        {
            Name = name;
            Command = command;
        }
    }
}
