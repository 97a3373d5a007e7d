using System.Windows;

namespace Solrato.Platform20.Evaluation.EvaluationMethodBusiness
{
    /// <summary>
    /// This class only exists to help resharper to locate "dynamic resources" defined in FakeAppForResharperResources.xaml
    /// </summary>
    public partial class FakeAppForResharperResources : Application
    {
    }
}
