using System.Windows;

namespace Solrato.Platform20.Evaluation.PredictionModelsEditor
{
    public partial class FakeAppForResharperResources : Application
    {
    }
}
