using System.Windows;

namespace Solrato.Platform20.Evaluation.SpreadsheetExportBusiness
{
    /// <summary>
    /// Interaction logic for FakeAppForResharperResources.xaml
    /// </summary>
    public partial class FakeAppForResharperResources : Application
    {
        // The dummy App object is necessary to walk around a known (and exotic) Resharper warning about a
        // missing Application object required to load the resource dictionaries.
    }
}
