/*
 * Empty WPF Application subclass with no behaviour of its own.
 */
using System.Windows;

namespace Solrato.Platform20.Evaluation.EvaluationManagement
{
    public partial class FakeAppForResharperResources : Application
    {
        public FakeAppForResharperResources()
        {
        }
    }
}
