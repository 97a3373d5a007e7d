using System.Diagnostics.CodeAnalysis;
using System.Windows;

namespace Solrato.Platform20.Evaluation.SensorgramPresentation
{
    /// <summary>
    /// Class with which ReSharper is happy; some process determines that the resources
    /// should be in the App.xaml class
    /// </summary>
    public partial class FakeAppForResharperResources : Application
    {
    }
}
