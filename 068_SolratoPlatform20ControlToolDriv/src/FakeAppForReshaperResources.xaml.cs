using System.Diagnostics.CodeAnalysis;
using System.Windows;

namespace Solrato.Platform20.Control.ToolDriverPresentation
{
    /// <summary>
    /// This class is added so that Reshaper code analyzer (local) can discover these types that are instantiated
    /// through Xaml templates. This class is not actually referenced in code.
    /// </summary>
    [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes")]
    public partial class FakeAppForResharperResources : Application
    {
    }
}
